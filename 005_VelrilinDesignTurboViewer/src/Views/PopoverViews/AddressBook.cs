/*
 * Fragment that binds the Contacts_AddressBook layout to IContactManager's
 * CurrentChildContactManagerViewModel. It reads that value during view creation.
 * ContactManager.ShowViewModel assigns that property before it commits its child fragment.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class AddressBook : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IContactManager>().CurrentChildContactManagerViewModel;
            return this.BindingInflate(Resource.Layout.Contacts_AddressBook, null);
        }
    }
}    
