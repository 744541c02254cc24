/*
 * Shows the address book as an MvvmCross fragment bound to the child contact-manager view model
 * that the resolved IContactManager service holds, inflating the AddressBook layout after that
 * view model is set.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class AddressBook : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // Comes from IContactManager rather than the user-interaction service that the other
            // popover fragments use.
            this.ViewModel = Mvx.Resolve<IContactManager>().CurrentChildContactManagerViewModel;

            return this.BindingInflate(Resource.Layout.AddressBook, null);


        }
    }
}
