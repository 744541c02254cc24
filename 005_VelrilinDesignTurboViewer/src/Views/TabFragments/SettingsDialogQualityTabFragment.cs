/*
 * Tab page of type SettingsQuality with the title Quality. It inflates the
 * SettingsDialogQualityTab layout with binding and assigns no view model, so its bindings use
 * whatever ViewModel the fragment already holds.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class SettingsDialogQualityTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.SettingsQuality; }
        }

        public override string Title
        {
            get { return "Quality"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.SettingsDialogQualityTab, null);
        }
    }
}    
