/*
 * Fragment that shows the contact manager group table, bound to the child view model currently
 * exposed by the resolved IContactManager.
 */
using Android.OS;
using Android.Views;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Group : MvxFragment
    {
        #region Overrides

        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            var contactManager = Mvx.Resolve <IContactManager>();
            // ViewModel is assigned before BindingInflate so the inflated layout binds to it; it
            // is replaced each time the view is created.
            ViewModel = contactManager.CurrentChildContactManagerViewModel;
            return this.BindingInflate(Resource.Layout.ContactManagerGroupTableView, null);
        }

        #endregion
    }
}
