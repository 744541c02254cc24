/*
 * Fragment that inflates the Thumbnails_View layout with binding. It assigns no view model itself,
 * so its bindings resolve against whatever ViewModel the fragment already holds.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class MyFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.Thumbnails_View, null);
        }
    }
}    
