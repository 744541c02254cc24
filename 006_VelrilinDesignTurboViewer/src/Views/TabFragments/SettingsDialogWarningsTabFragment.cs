/*
 * Warnings settings tab that inflates its layout with bindings, reporting SettingsWarnings as its
 * kind and "Warnings" as its title.
 */
using Android.Os;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class SettingsDialogWarningsTabFragment : BaseTabControlFragment
    {
        #region Overrides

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
            // No view model is assigned here, so the layout binds to whatever ViewModel the
            // fragment already holds when it is inflated.
            return this.BindingInflate(Resource.Layout.SettingsDialogWarningsTabView, null);
        }

        #endregion
    }
}
