/*
 * Shows contact-manager screens as child fragments inside a popover fragment tagged
 * "FragmentPopover" in the current top activity, and removes them again. ShowViewModel builds the
 * fragment through FragmentFactory and stores it under the tag "ContactManagerFragment", which
 * CloseCurrentViewModel later looks up, so both must keep the same tag. The two view model
 * properties record what is on screen, and ClearData resets them.
 */
using Android.App;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Droid.Fragging;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.PopoverViews;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Velrilin.Design.TurboViewer.UserInteraction
{
    public class ContactManager : IContactManager
    {
        #region Property

        public IMvxViewModel CurrentChildContactManagerViewModel { get; set; }
        public IMvxViewModel CurrentContactManagerViewModel { get; set; }

        protected Activity CurrentActivity
        {
            get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        /// <summary>
        /// Callers need the top activity to be an MvxFragmentActivity, because the as cast gives
        /// null otherwise.
        /// </summary>
        protected MvxFragmentActivity CurrentFragmentActivity
        {
            get { return CurrentActivity as MvxFragmentActivity; }
        }

        #endregion

        #region IContactManager implementation

        public void ShowViewModel(MvxViewModel viewModel)
        {
            const string fragmentPopover = "FragmentPopover";
            Fragment popover = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(fragmentPopover);
            // With no popover open, nothing is shown and the stored child view model stays
            // unchanged.
            if (popover == null) return;

            CurrentChildContactManagerViewModel = viewModel;

            MvxFragment newFragment = FragmentFactory.GetFragment(viewModel);

            FragmentTransaction transaction = popover.ChildFragmentManager.BeginTransaction();
            // Replace swaps out whatever ChildFrame holds, so only one contact-manager fragment
            // sits there at a time.
            transaction.SetCustomAnimations(Resource.Animator.slide_in_left_enter, Resource.Animator.slide_in_left_exit);
            transaction.Replace(Resource.Id.ChildFrame, newFragment, "ContactManagerFragment");
            transaction.Commit();
        }

        public void CloseCurrentViewModel()
        {
            const string fragmentPopover = "FragmentPopover";
            Fragment popover = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(fragmentPopover);
            // Returning here skips ClearData, so the stored view models survive when no popover is
            // found.
            if (popover == null) return;

            string fragmentContactManager = "ContactManagerFragment";
            Fragment fragment = popover.ChildFragmentManager.FindFragmentByTag(fragmentContactManager);
            if (fragment != null)
            {
                FragmentTransaction transaction = popover.ChildFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Resource.Animator.slide_in_right_enter, Resource.Animator.slide_in_right_exit);
                transaction.Remove(fragment);
                transaction.Commit();
            }
            ClearData();
        }

        public void ClearData()
        {
            CurrentChildContactManagerViewModel = null;
            CurrentContactManagerViewModel = null;
        }

        #endregion
    }
}
