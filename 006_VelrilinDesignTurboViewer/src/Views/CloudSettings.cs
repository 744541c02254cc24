/*
 * Shows the cloud settings screen as an MvvmCross fragment whose bindings target the browser view
 * model held by the resolved user-interaction service, not a view model created for this fragment.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;

namespace Velrilin.Design.TurboViewer.Views
{
    public class CloudSettings : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // Set after the base call and before inflation, so the bindings made by BindingInflate
            // resolve against this shared view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentBrowserViewModel;

            return this.BindingInflate(Resource.Layout.CloudSettings, null);

        }
    }
}
