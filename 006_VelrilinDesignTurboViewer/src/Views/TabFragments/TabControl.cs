/*
 * Fragment that hosts the tab control layout, bound to a TabControlViewModel of its own.
 */
using Android.Os;
using Android.Views;
using Velrilin.Design.TurboViewer.CustomControls.TabControl;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class TabControl : MvxFragment
    {
        #region Overrides

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            // A new view model is created on every view creation, so state held by the previous
            // one does not carry over to a recreated view.
            ViewModel = new TabControlViewModel();
            return this.BindingInflate(Resource.Layout.TabControlView, null);
        }

        #endregion
    }
}
