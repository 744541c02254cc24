/*
 * Shows the web banner as a bound fragment, which ShowBanner in UserInteraction adds to the banner
 * wrapper. Each view creation builds a fresh WebBannerViewModel and assigns it before inflating,
 * so the layout's bindings attach to that new view model.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;


namespace Velrilin.Design.TurboViewer.Views
{
    public class WebBanner : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            ViewModel = new WebBannerViewModel(null, true);


            var view = this.BindingInflate(Resource.Layout.WebBanner, null);

            return view;
        }
    }
}
