/*
 * Hosts a navigation popover bound to the current popover view model, which the cast below
 * requires to be a NavigationViewModel. On first creation only, it asks FragmentFactory for the
 * fragment that matches that view model's CurrentViewModel and places it in the popover child
 * frame. Later creations keep the child that the child fragment manager already holds.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.UserInteraction;
using Cirrious.CrossCore;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class NavigationPopover : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(layout, container, savedInstanceState);

            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;

            // A non-null list means a child was added before. Returning early keeps that child
            // instead of stacking a second one.
            if (this.ChildFragmentManager.Fragments != null)
            {
                return this.BindingInflate(Resource.Layout.Navigation, null);

            }

            var viewModel = ((NavigationViewModel)ViewModel);
            // The child is picked from the view model's current inner view model, not from the
            // popover type.
            var fragment = FragmentFactory.GetFragment(viewModel.CurrentViewModel);

            var transaction = this.ChildFragmentManager.BeginTransaction();
            // The tag "Child" lets the placed fragment be found by tag later.
            transaction.Replace(Resource.Id.PopoverChildFrame, fragment, "Child");
            transaction.Commit();

            return this.BindingInflate(Resource.Layout.Navigation, null);

        }
    }
}
