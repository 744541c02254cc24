/*
 * Tab page of type SettingsGestures with the title Touch Gesture. It inflates the
 * SettingsDialogGesturesTab layout with binding and assigns no view model, so its bindings use
 * whatever ViewModel the fragment already holds.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class SettingsDialogGesturesTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.SettingsGestures; }
        }

        public override string Title
        {
            get { return "Touch Gesture"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.SettingsDialogGesturesTab, null);
        }
    }
}    
