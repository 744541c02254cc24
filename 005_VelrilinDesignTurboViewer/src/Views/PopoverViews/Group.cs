/*
 * Fragment that binds the Group layout to IContactManager's CurrentChildContactManagerViewModel.
 * The value is read when the view is created, so the contact manager must have stored it first.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Group : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IContactManager>().CurrentChildContactManagerViewModel;
            return this.BindingInflate(Resource.Layout.Group, null);
        }
    }
}    
