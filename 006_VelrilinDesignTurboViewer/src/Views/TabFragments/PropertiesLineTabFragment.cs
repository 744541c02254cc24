/*
 * Line properties tab that always rebinds to the current popover view model and chooses a tablet
 * or phone layout from IUserInteraction.IsTabletDevice.
 */
using Android.OS;
using Android.Views;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public class PropertiesLineTabFragment : BaseTabControlFragment
    {
        #region Overrides

        public override TabControlFragmentType TabControlFragmentType
        {
            get { return TabControlFragmentType.PropertiesLineLayout; }
        }

 		public override string Title { get { return "Line"; } }

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            var userInterface = Mvx.Resolve<IUserInteraction>();
            // Any view model set earlier is overwritten, so this tab always shows the popover
            // model that is current when its view is created.
            ViewModel = userInterface.CurrentPopoverViewModel;
            // A false IsTabletDevice selects the _phone variant of the line layout.
            return this.BindingInflate(userInterface.IsTabletDevice ? Resource.Layout.PropertiesLineTab : Resource.Layout.PropertiesLineTab_phone, null);
        }


        #endregion
    }
}
