/*
 * Shows contact-manager screens inside the popover fragment of the activity that is currently on
 * top. ShowViewModel finds the host fragment tagged FragmentPopover, stores the given view model
 * as the current child, and swaps a fragment from FragmentFactory into the host's frameContainer.
 * CloseCurrentViewModel removes that child by its tag and then clears both stored view models.
 * Fragments such as AddressBook and Group read CurrentChildContactManagerViewModel while creating
 * their views. If no popover host is found, both methods return at once and change nothing.
 */
using Android.Support.V4.App;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Droid.Fragging;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using MvxFragmentActivity = Cirrious.MvvmCross.Droid.Fragging.MvxFragmentActivity;

namespace Velrilin.Design.TurboViewer.UserInteraction
{
    public class ContactManager : IContactManager
    {
        /// <summary>
        /// ShowViewModel sets this before the child transaction is committed, so it is ready when
        /// the child fragment creates its view. ClearData resets it to null.
        /// </summary>
        public IMvxViewModel CurrentChildContactManagerViewModel { get; set; }
        /// <summary>
        /// Within this class it is only written by ClearData, which sets it to null; any other
        /// value must come from callers.
        /// </summary>
        public IMvxViewModel CurrentContactManagerViewModel { get; set; }

        /// <summary>
        /// Tag that the popover host fragment must carry in the activity's support fragment
        /// manager. Both the show and close paths look the host up by this tag.
        /// </summary>
        private const string _fragmentPopover = "FragmentPopover";

        protected Android.App.Activity CurrentActivity
        {
            // Resolved again on every access, so it always follows whichever activity is on top at
            // that moment.
            get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        protected MvxFragmentActivity CurrentFragmentActivity
        {
            get { return this.CurrentActivity as MvxFragmentActivity; }
        }

        public void ShowViewModel(Cirrious.MvvmCross.ViewModels.MvxViewModel viewModel)
        {
            Fragment fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);
            if (fragment == null)
            {
                return;
            }

            this.CurrentChildContactManagerViewModel = viewModel;
            Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxFragment contactManagerFragment = FragmentFactory.GetFragment(viewModel);

            FragmentTransaction transaction = fragment.ChildFragmentManager.BeginTransaction();
            transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_right);
            // CloseCurrentViewModel finds this child again through the tag ContactManagerFragment.
            // Replace drops any fragment already in frameContainer.
            transaction.Replace(Resource.Id.frameContainer, contactManagerFragment, "ContactManagerFragment");
            transaction.Commit();
        }

        public void CloseCurrentViewModel()
        {
            Fragment fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);
            if (fragment == null)
            {
                return;
            }
            
            Fragment control = fragment.ChildFragmentManager.FindFragmentByTag("ContactManagerFragment");

            if (control != null)
            {
                FragmentTransaction transaction = fragment.ChildFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Resource.Animation.slideoutright_in, Resource.Animation.slideoutright_out);
                transaction.Remove(control);
                transaction.Commit();
            }
            // Runs whether or not a child fragment was found, so the stored view models are
            // cleared whenever the popover host exists.
            ClearData();
        }

        public void ClearData()
        {
            this.CurrentChildContactManagerViewModel = null;
            this.CurrentContactManagerViewModel = null;
        }
    }
}
