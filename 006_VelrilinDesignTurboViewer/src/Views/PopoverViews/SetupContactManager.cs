/*
 * Fragment that inflates the contact manager setup layout, bound to the popover view model that
 * IUserInteraction currently holds.
 */
using Android.Os;
using Android.Views;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class SetupContactManager : MvxFragment
    {
        #region Overrides

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            var userInterface = Mvx.Resolve<IUserInteraction>();
            // Read from the shared popover slot each time the view is created, so whichever view
            // model is current at that moment gets bound.
            ViewModel = userInterface.CurrentPopoverViewModel;
            return this.BindingInflate(
                userInterface.IsTabletDevice
                    ? Resource.Layout.ContactManagerSetupViewContent
                    : Resource.Layout.ContactManagerSetupViewContent, null);
        }

        #endregion
    }
}
