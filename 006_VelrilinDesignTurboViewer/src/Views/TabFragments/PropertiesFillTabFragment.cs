/*
 * Fill properties tab that always rebinds to the current popover view model and chooses a tablet
 * or phone layout from IUserInteraction.IsTabletDevice.
 */
using Android.OS;
using Android.Views;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class PropertiesFillTabFragment : BaseTabControlFragment
    {
        #region Overrides

        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.PropertiesFillLayout; }
        }

        public override string Title
        {
            get { return "Fill"; }
        }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            var userInterface = Mvx.Resolve<IUserInteraction>();
            // Any earlier view model is overwritten unconditionally, unlike the layouts tabs,
            // which keep one already assigned.
            ViewModel = userInterface.CurrentPopoverViewModel;
            // A false IsTabletDevice selects the _phone variant of the fill layout.
            return this.BindingInflate(userInterface.IsTabletDevice ? Resource.Layout.PropertiesFillTab : Resource.Layout.PropertiesFillTab_phone, null);
        }


        #endregion
    }
}
