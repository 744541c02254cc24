/*
 * Units tab fragment that inflates the units list layout, keeping any view model assigned before
 * view creation and otherwise taking the popover view model from IUserInteraction.
 */
using Android.OS;
using Android.Views;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class LayoutsDialogUnitListFragment : BaseTabControlFragment
    {
        #region Overrides

        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.Units; }
        }

        public override string Title
        {
            get { return "[not localized Units]"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // The check runs on every OnCreateView, so after the first fallback the same model
            // stays bound when this fragment instance recreates its view.
            if (ViewModel == null)
            {
                var userInterface = Mvx.Resolve<IUserInteraction>();
                ViewModel = userInterface.CurrentPopoverViewModel;
            }

            return this.BindingInflate(Resource.Layout.LayoutDialogUnitsTab, null);
        }

        #endregion
    }
}
