/*
 * Calibrate settings tab that inflates its layout with bindings, reporting SettingsCalibrate as
 * its kind and "Calibrate" as its title.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class SettingsDialogCalibrateTabFragment : BaseTabControlFragment
    {
        #region Overrides

        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.SettingsCalibrate; }
        }

        public override string Title
        {
            get { return "Calibrate"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            // No view model is assigned here, so the layout binds to whatever ViewModel the
            // fragment already holds when it is inflated.
            return this.BindingInflate(Resource.Layout.SettingsDialogCalibrateTab, null);
        }

        #endregion
    }
}
