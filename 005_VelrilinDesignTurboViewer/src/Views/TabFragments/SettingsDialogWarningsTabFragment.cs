/*
 * Tab page of type SettingsWarnings with the title Warnings. It inflates the
 * SettingsDialogWarningsTab layout with binding and sets no view model, so its bindings resolve
 * against whatever ViewModel the fragment already holds.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class SettingsDialogWarningsTabFragment : BaseTabControlFragment
    {
        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.SettingsWarnings; }
        }

        public override string Title
        {
            get { return "Warnings"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.SettingsDialogWarningsTab, null);
        }
    }
}    
