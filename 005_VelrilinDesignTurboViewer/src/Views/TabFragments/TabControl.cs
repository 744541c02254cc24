/*
 * Fragment that binds the TabControl layout to a new TabControlViewModel each time its view is
 * created. No state on an earlier view model carries over when the view is rebuilt.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.CustomControls.TabControl;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class TabControl : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = new TabControlViewModel();
            return this.BindingInflate(Resource.Layout.TabControl, null);
        }
    }
}    
