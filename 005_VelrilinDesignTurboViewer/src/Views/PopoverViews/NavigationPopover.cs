/*
 * Host fragment for navigation inside a popover. It binds to CurrentPopoverViewModel, which must
 * be a NavigationViewModel. On first creation it places the fragment that FragmentFactory builds
 * for that model's CurrentViewModel into fragmentContainer. Every path returns the
 * Navigation_SubFrame layout.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.UserInteraction;
using MvxFragment = Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxFragment;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class NavigationPopover : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;

            // A non-null Fragments list means a child was added earlier, so no second transaction
            // is made and only the layout is inflated.
            if (ChildFragmentManager.Fragments != null)
            {
                return this.BindingInflate(Resource.Layout.Navigation_SubFrame, null);
            }

            // Both casts must hold: ViewModel must be a NavigationViewModel, and its
            // CurrentViewModel must be an MvxViewModel. If either does not hold, an
            // InvalidCastException is thrown.
            MvxFragment fragment = FragmentFactory.GetFragment((MvxViewModel) ((Business.ViewModels.Popovers.NavigationViewModel) this.ViewModel).CurrentViewModel);
            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
            // The tag Child is the same one PopoverTemplate uses for its child.
            transaction.Replace(Resource.Id.fragmentContainer, fragment, "Child");
            transaction.Commit();
            return this.BindingInflate(Resource.Layout.Navigation_SubFrame, null);
        }
    }
}    
