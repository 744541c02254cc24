/*
 * Implements IUserInteraction on Android: it shows popovers, browser and banner fragments and
 * custom dialogs, shows alert, confirm and input dialogs, and starts intents for files, URLs and
 * contacts. Popover state lives in _currentPopoverType and CurrentPopoverViewModel. The private
 * ShowPopover sets them, and ClearPopoversData resets them, which CloseCurrentPopover calls. The
 * public show methods do nothing when the same type is already current; otherwise they close the
 * current popover first. Fragments carry constant tags so later calls can find them again through
 * FindFragmentByTag. Dialog work runs on the UI thread through Application.SynchronizationContext,
 * and each Async variant wraps its callback overload in a TaskCompletionSource.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;

using Android.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Content.Res;
using Android.Content.PM;

using Xamarin.Contacts;

using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.Views.PopoverViews;
using Android.Support.V4.App;
using Velrilin.Design.TurboViewer.Views;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

using Android.Preferences;
using Velrilin.Design.TurboViewer.CustomControls.Dialogs;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Java.IO;
using Android.Webkit;
using Android.Net;
using Android.Graphics;
using Android.Provider;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Velrilin.Design.TurboViewer.UserInteraction
{
    /// <summary>
    /// Holds no activity reference of its own; every member that touches the UI resolves the
    /// current top activity again through CurrentActivity, so calls made after an activity change
    /// act on the new one.
    /// </summary>
    public class UserInteraction : IUserInteraction
    {
        /// <summary>
        /// The popover tag is used both when the top-level popover fragment is added and by
        /// ShowUnitsFrame and HideUnitsFrame for fragments inside the popover's child manager.
        /// </summary>
        private const string _fragmentPopover = "FragmentPopover";
        private const string _childFragment = "Child";
        private const string _browserPopover = "BrowserPopover";
        private const string _webBanner = "WebBanner";

        /// <summary>
        /// Set only by the private ShowPopover and reset to NoPopover by ClearPopoversData; the
        /// public show methods compare the requested type against it and return early on a match.
        /// </summary>
        private PopoverTypes _currentPopoverType;
        /// <summary>
        /// ShowCustomDialog writes this through CurrentDialogType before it checks whether it can
        /// show anything, so the value changes even when no dialog appears.
        /// </summary>
        private DialogTypes _currentDialogType;

        #region properties

        public PopoverTypes CurrentPopoverType
        {
            get { return _currentPopoverType;}
        }

        public DialogTypes CurrentDialogType
        {
            get { return _currentDialogType; }
            set { _currentDialogType = value; }
        }

        /// <summary>
        /// Assigned by the private ShowPopover together with the popover type and set to null by
        /// ClearPopoversData.
        /// </summary>
        public IMvxViewModel CurrentPopoverViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Set by ShowNavigationPopover to the navigation model's CurrentViewModel and by
        /// ShowNextFragment and ShowPreviousFragment; ClearPopoversData does not reset it.
        /// </summary>
        public IMvxViewModel CurrentPopoverChildViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only when ShowBrowser has a fragment to add; CloseBrowser sets it to null only
        /// when it finds a browser fragment to remove.
        /// </summary>
        public IMvxViewModel CurrentBrowserViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned by ShowCustomDialog only when a dialog is actually shown.
        /// </summary>
        public IMvxViewModel CurrentDialogViewModel
        {
            get;
            set;
        }

        public bool IsTabletDevice
        {
            get
            {
                // Read from the current activity's resources on each access, so it needs a current
                // activity; the is_tablet boolean decides which frame the private ShowPopover
                // uses.
                return (CurrentActivity as Activity).Resources.GetBoolean(Resource.Boolean.is_tablet);
            }
        }

        public string AppVersion
        {
            get 
            {
                // Looks up the package info for the app's own package name with no flags and
                // returns its version name.
                return (CurrentActivity as Context).PackageManager.GetPackageInfo((CurrentActivity as Context).PackageName, 0).VersionName;
            }
        }

        public string AppBuildNumber
        {
            get 
            {
                // VersionCode is formatted with the invariant culture so the digits do not depend
                // on the device locale.
                string appBuild = (CurrentActivity as Context).PackageManager.GetPackageInfo((CurrentActivity as Context).PackageName, 0).VersionCode.ToString(CultureInfo.InvariantCulture);

                // Codes longer than four digits keep only their last five characters: 1234567
                // becomes "34567", 12345 stays "12345", and 1234 is returned as is.
                if (!string.IsNullOrEmpty(appBuild) && appBuild.Length > 4)
                {
                    appBuild = appBuild.Substring(appBuild.Length - 5);
                }
                return appBuild;
            }
        }

        /// <summary>
        /// This action and the ones below are replaced on every ShowCustomDialog call that reaches
        /// the show step; the cancel, skip and retry actions may be null because their parameters
        /// are optional.
        /// </summary>
        public Action CustomDialogOkAction { get; private set; }

        public Action CustomDialogCancelAction { get; private set; }

        public Action CustomDialogSkipAction { get; private set; }

        public Action CustomDialogRetryAction { get; private set; }

        public string CustomDialogCancelTitle { get; private set; }

        public string CustomDialogOkTitle { get; private set; }

        #region Droid Helpers

        protected Activity CurrentActivity
        {
            // Resolved from the MvvmCross container on every access rather than cached; the result
            // can be null, which Confirm, Alert, Input and ConfirmThreeButtons check for.
            get { return Cirrious.CrossCore.Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        protected MvxFragmentActivity CurrentFragmentActivity
        {
            // Null when the top activity is not an MvxFragmentActivity; ShowCustomDialog checks
            // for that, while the other fragment methods need the top activity to be one.
            get { return CurrentActivity as MvxFragmentActivity; }
        }

        #endregion

        #endregion

        #region dialogs

        /// <summary>
        /// Runs synchronously on the UI thread via Send, so the caller waits until the dialog has
        /// been handed to the fragment manager. The dialog type picks a layout; a type with no case
        /// leaves layoutId at -1 and nothing is shown.
        /// </summary>
        public void ShowCustomDialog(MvxViewModel viewModel, string title, DialogTypes dialogType, Action okAction, Action cancelAction = null, Action skipAction = null, Action retryAction = null)
        {
            Application.SynchronizationContext.Send(dialogObject =>
                {
                    int layoutId = -1;
                    CurrentDialogType = dialogType;
                    switch (dialogType)
                    {
                        case DialogTypes.OkCancel:
                            layoutId = Resource.Layout.TaskDialog;
                            break;
                        case DialogTypes.ReplaceMarkups:
                            layoutId = Resource.Layout.ReplaceMarkupDialog;
                            break;
                        case DialogTypes.Missings:
                            layoutId = Resource.Layout.MissingDialog;
                            break;
                        case DialogTypes.DisplaySettings:
                            layoutId = Resource.Layout.SettingsDialogTemplate;
                            break;
                        case DialogTypes.ImportDocuments:
                            layoutId = Resource.Layout.ShowArchiveMessage;
                            break;
                        case DialogTypes.RemoveViewsFromListOrFavorites:
                            layoutId = Resource.Layout.RemoveViewsFromListOrFavoritesDialog;
                            break;
                        case DialogTypes.SaveImage:
                            layoutId = Resource.Layout.velrilin_ctr_save_view_dialog;
                            break;
                    }

                    // On this early return the previous actions and dialog view model stay in
                    // place; only CurrentDialogType has changed.
                    if ((CurrentFragmentActivity == null) || (layoutId == -1))
                    {
                        return;
                    }

                    // The callbacks and view model are published before the dialog is shown and
                    // are exposed only through these properties; the dialog receives just the
                    // layout id and title in its arguments.
                    CustomDialogOkAction = okAction;
                    CustomDialogCancelAction = cancelAction;
                    CustomDialogSkipAction = skipAction;
                    CustomDialogRetryAction = retryAction;
                    CurrentDialogViewModel = viewModel;

                    // The layout id and title travel in the fragment's Arguments bundle under the
                    // keys "LayoutId" and "Title", and the dialog is shown with the tag "Dialog".
                    CustomDialog newDialog = new CustomDialog { Arguments = new Bundle() };
                    newDialog.Arguments.PutInt("LayoutId", layoutId);
                    newDialog.Arguments.PutString("Title", title);
                    newDialog.Show(CurrentFragmentActivity.SupportFragmentManager, "Dialog");
                },
                null);
        }

        #endregion

        #region popover

        /// <summary>
        /// The view model must be a NavigationViewModel, or the cast throws. Its current child
        /// model becomes CurrentPopoverChildViewModel before the NavigationPopover fragment is
        /// shown.
        /// </summary>
        public void ShowNavigationPopover(MvxViewModel viewModel, PopoverTypes popoverType)
        {
            // A matching type returns at once even if a different view model was passed, so
            // callers must close the popover first to swap models within one type.
            if (popoverType == _currentPopoverType)
            {
                return;
            }

            CloseCurrentPopover();
            CurrentPopoverChildViewModel = ((NavigationViewModel)viewModel).CurrentViewModel;
            ShowPopover(new NavigationPopover(), viewModel, popoverType);
        }

        /// <summary>
        /// Same close-then-show pattern as ShowNavigationPopover, but the view model goes into a
        /// generic PopoverTemplate fragment and the child view model is left unchanged.
        /// </summary>
        public void ShowPopover(MvxViewModel viewModel, PopoverTypes popoverType)
        {
            if (popoverType == _currentPopoverType)
            {
                return;
            }

            CloseCurrentPopover();
            ShowPopover(new PopoverTemplate(), viewModel, popoverType);
        }
        
        /// <summary>
        /// Shows the welcome popover.
        /// </summary>
        public void ShowWelcomePopover()
        {
            // "NeedWelcome" defaults to true when the key has never been written, so a fresh
            // install shows the popover.
            ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
            bool shouldShowWelcome = pref.GetBoolean("NeedWelcome", true);
            if (!shouldShowWelcome)
            {
                return;
            }

            // The flag is cleared and committed before the popover is shown, so the welcome
            // popover appears once until the preferences are cleared.
            ISharedPreferencesEditor editor = pref.Edit();
            editor.PutBoolean("NeedWelcome", false);
            editor.Commit();

            ShowPopover(new InfoViewModel(PopoverTypes.WelcomeInfo), PopoverTypes.WelcomeInfo);
        }

		/// <summary>
		/// Shows the setup contact manager popover.
		/// </summary>
		public void ShowSetupContactManagerPopover()
		{
			// Uses the NavListRightPanel type, which the private ShowPopover places in the center
			// frame on tablets.
			this.ShowPopover(new CMRequestAccessViewModel(), PopoverTypes.NavListRightPanel);
		}
		
		/// <summary>
		/// Uses Add rather than Replace, so each call places another WebBanner in the banner
		/// container; RemoveBanner removes whichever one FindFragmentByTag returns.
		/// </summary>
		public void ShowBanner()
        {
            FragmentTransaction banner = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();
            banner.Add(Resource.Id.WebBanner, new WebBanner(), _webBanner);
            banner.Commit();
        }

        public void RemoveBanner()
        {
            // When no fragment carries the banner tag, this returns without starting a
            // transaction.
            var frManager = CurrentFragmentActivity.SupportFragmentManager;

            var banner = frManager.FindFragmentByTag(_webBanner);
            if (banner == null)
            {
                return;
            }

            var trans = frManager.BeginTransaction();
            trans.Remove(banner);
            trans.Commit();
        }

        public void ShowBrowser(MvxViewModel viewModel)
        {
            // FragmentFactory picks the fragment for the view model; when it returns null, nothing
            // is added and CurrentBrowserViewModel keeps its old value.
            var newBrowser = FragmentFactory.GetFragment(viewModel);
            if (newBrowser == null)
            {
                return;
            }

            FragmentTransaction browser = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();

            CurrentBrowserViewModel = viewModel;
            browser.SetTransition(FragmentTransaction.TransitFragmentFade);
            // Added over whatever is already in the browser frame, with a fade transition, under
            // the browser tag that CloseBrowser looks up.
            browser.Add(Resource.Id.BrowserFragmentFrame, newBrowser, _browserPopover);
            browser.Commit();
        }

        public void CloseBrowser()
        {
            // Removes the tagged browser fragment with a close transition and forgets its view
            // model; with no browser fragment present, both are left as they are.
            var frManager = CurrentFragmentActivity.SupportFragmentManager;

            var browser = frManager.FindFragmentByTag(_browserPopover);
            if (browser == null)
            {
                return;
            }

            CurrentBrowserViewModel = null;

            var trans = frManager.BeginTransaction();
            trans.SetTransition(FragmentTransaction.TransitFragmentClose);
            trans.Remove(browser);
            trans.Commit();
        }

        public void ShowNextFragment(MvxViewModel nextViewModel)
        {
            // Expects a popover, such as the NavigationPopover, that holds a child fragment tagged
            // "Child" in its PopoverChildFrame.
            var fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);

            if (fragment.ChildFragmentManager == null)
            {
                return;
            }

            CurrentPopoverChildViewModel = nextViewModel;

            // A child fragment's FragmentManager is the popover's child manager, so this
            // transaction swaps content inside the popover, not in the activity.
            var transition = fragment.ChildFragmentManager.FindFragmentByTag(_childFragment).FragmentManager.BeginTransaction();
            // The slide-in-left animations give forward navigation; ShowPreviousFragment uses the
            // slide-in-right pair for going back.
            transition.SetCustomAnimations(Resource.Animator.slide_in_left_enter, Resource.Animator.slide_in_left_exit);
            transition.Replace(Resource.Id.PopoverChildFrame, FragmentFactory.GetFragment(nextViewModel), _childFragment);
            transition.Commit();
        }

        public void ShowPreviousFragment(MvxViewModel previousViewModel)
        {
            // Mirrors ShowNextFragment step by step, differing only in the animation pair used.
            var fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);

            if (fragment.ChildFragmentManager == null)
            {
                return;
            }

            CurrentPopoverChildViewModel = previousViewModel;

            var transition = fragment.ChildFragmentManager.FindFragmentByTag(_childFragment).FragmentManager.BeginTransaction();
            transition.SetCustomAnimations(Resource.Animator.slide_in_right_enter, Resource.Animator.slide_in_right_exit);
            transition.Replace(Resource.Id.PopoverChildFrame, FragmentFactory.GetFragment(previousViewModel), _childFragment);
            transition.Commit();
        }

        public void CloseCurrentPopover()
        {
			// With no popover recorded, it returns without looking for a fragment.
			if (_currentPopoverType == PopoverTypes.NoPopover)
			{
				return;
			}

            var frManager = CurrentFragmentActivity.SupportFragmentManager;

            // The fragment is removed only if it is found, but ClearPopoversData runs in both
            // cases, so the recorded state always ends as NoPopover.
            var popover = frManager.FindFragmentByTag(_fragmentPopover);
            if (popover != null)
            {
                var trans = frManager.BeginTransaction();
                trans.SetTransition(FragmentTransaction.TransitFragmentClose);
                trans.Remove(popover);
                trans.Commit();
            }

            ClearPopoversData();
        }

        #endregion

        #region messages

        /// <summary>
        /// okClicked runs only when the positive button is pressed; the negative button and
        /// cancelling do nothing here.
        /// </summary>
        public void Confirm(string message, Action okClicked, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            Confirm(message, confirmed =>
                                 {
                                     if (confirmed)
                                     {
                                         okClicked();
                                     }
                                 }, title, okButton, cancelButton);
        }
        public void OpenInAction(string fullFilePath)
        {
            var intent = new Intent(Intent.ActionView);
            Android.Net.Uri data = Android.Net.Uri.FromFile(new File(fullFilePath));
            string typeString = null;
            var extension = MimeTypeMap.GetFileExtensionFromUrl(data.ToString());
            if (extension != null)
            {
                // get file extension type
                typeString = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            // Without a known MIME type, only the data URI is set, and the system must match the
            // intent on the URI alone.
            if (typeString != null)
            {
                intent.SetDataAndType(data, typeString);
            }
            else
            {
                intent.SetData(data);
            }
            CurrentActivity.StartActivity(Intent.CreateChooser(intent, "Open with"));
        }
        /// <summary>
        /// The answer callback may be null and then nothing is reported; the title may be null.
        /// </summary>
        public void Confirm(string message, Action<bool> answer, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            // Post returns at once. When there is no current activity, or the dialog is cancelled,
            // answer gets false.
            Application.SynchronizationContext.Post(_ =>
            {
                if (CurrentActivity == null)
                {
                    if (answer != null)
                    {
                        answer(false);
                    }
                    return;
                }

                // Each button and the cancel event report through the same answer callback, so the
                // caller gets exactly one boolean per dialog shown.
                new AlertDialog.Builder(CurrentActivity)
                    .SetMessage(message)
                    .SetTitle(title)
                    .SetPositiveButton(okButton, (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(true);
                            }
                        })
                    .SetNegativeButton(cancelButton, (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(false);
                            }
                        })
                    .Show().CancelEvent += (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(false);
                            }
                        };
            }, null);
        }


        /// <summary>
        /// tcs.SetResult serves as the answer callback, so the task completes with the user's
        /// choice, or with false when there is no activity or the dialog is cancelled.
        /// </summary>
        public Task<bool> ConfirmAsync(string message, string title = "", string okButton = "OK", string cancelButton = "Cancel")
        {
            var tcs = new TaskCompletionSource<bool>();
            Confirm(message, tcs.SetResult, title, okButton, cancelButton);
            return tcs.Task;
        }


        /// <summary>
        /// The dialog has only a positive button; done runs when that button is pressed or the
        /// dialog is cancelled.
        /// </summary>
        public void Alert(string message, Action done = null, string title = "", string okButton = "OK")
        {
            Application.SynchronizationContext.Post(
                    _ =>
                        {
                            // With no current activity, or when the alert is cancelled, done
                            // runs as for the button.
                            if (CurrentActivity == null)
                            {
                                if (done != null)
                                {
                                    done();
                                }
                                return;
                            }

                            new AlertDialog.Builder(CurrentActivity)
                                .SetMessage(message)
                                .SetTitle(title)
                                .SetPositiveButton(okButton, (_1, _2) =>
                                    {
                                        if (done != null)
                                        {
                                            done();
                                        }
                                    })
                                .Show().CancelEvent += (_1, _2) =>
                                    {
                                        if (done != null)
                                        {
                                            done();
                                        }
                                    };
                        },
                    null);
        }

        
        /// <summary>
        /// The task completes with no value when the alert's done callback runs.
        /// </summary>
        public Task AlertAsync(string message, string title = "", string okButton = "OK")
        {
            var tcs = new TaskCompletionSource<object>();
            Alert(message, () => tcs.SetResult(null), title, okButton);
            return tcs.Task;
        }


        /// <summary>
        /// okClicked receives the entered text only when the positive button is pressed; on cancel
        /// it is not called.
        /// </summary>
        public void Input(string message, Action<string> okClicked, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            Input(message, (ok, text) =>
                               {
                                   if (ok)
                                   {
                                       okClicked(text);
                                   }
                               }, placeholder, title, okButton, cancelButton, initialText);
        }


        /// <summary>
        /// Uses Send, so the caller waits until the dialog is shown, but not until it is answered.
        /// Unlike Confirm and Alert, answer is not called when there is no current activity.
        /// </summary>
        public void Input(string message, Action<bool, string> answer, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            Application.SynchronizationContext.Send(_ =>
            {
                if (CurrentActivity == null)
                {
                    return;
                }

                // The hint shows the placeholder, and initialText pre-fills the field.
                var input = new EditText(CurrentActivity)
                {
                    Hint = placeholder,
                    Text = initialText
                };

                new AlertDialog.Builder(CurrentActivity)
                   .SetMessage(message)
                   .SetTitle(title)
                   .SetView(input)
                   .SetPositiveButton(okButton, (_1, _2) =>
                   {
                       if (answer != null)
                       {
                           // The text is read at button time, so all three paths report what is in
                           // the box, and the negative and cancel paths pass it along with false.
                           answer(true, input.Text);
                       }
                   })
                   .SetNegativeButton(cancelButton, (_1, _2) =>
                   {
                       if (answer != null)
                       {
                           answer(false, input.Text);
                       }
                   })
                   .Show().CancelEvent += (_1, _2) =>
                   {
                       if (answer != null)
                       {
                           answer(false, input.Text);
                       }
                   };
            }, null);
        }


        /// <summary>
        /// Packs the ok flag and the text from the callback into one InputResponse as the task
        /// result.
        /// </summary>
        public Task<InputResponse> InputAsync(string message, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            var tcs = new TaskCompletionSource<InputResponse>();
            Input(message, (ok, text) => tcs.SetResult(new InputResponse { Ok = ok, Text = text }), placeholder, title, okButton, cancelButton, initialText);
            return tcs.Task;
        }


        /// <summary>
        /// The positive button maps to Button1, the negative to Button2 and the neutral to Maybe.
        /// No cancel handler is attached, so dismissing by back or touching outside calls nothing.
        /// </summary>
        public void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe")
        {
            Application.SynchronizationContext.Post(_ =>
            {
                if (CurrentActivity == null)
                {
                    return;
                }

                new AlertDialog.Builder(CurrentActivity)
                    .SetMessage(message)
                    .SetTitle(title)
                    .SetPositiveButton(positive, (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(ConfirmThreeButtonsResponse.Button1);
                            }
                        })
                    .SetNegativeButton(negative, (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(ConfirmThreeButtonsResponse.Button2);
                            }
                        })
                    .SetNeutralButton(neutral, (_1, _2) =>
                        {
                            if (answer != null)
                            {
                                answer(ConfirmThreeButtonsResponse.Maybe);
                            }
                        })
                    .Show();
            }, null);
        }


        /// <summary>
        /// The task completes with whichever of the three responses the pressed button reports.
        /// </summary>
        public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe")
        {
            var tcs = new TaskCompletionSource<ConfirmThreeButtonsResponse>();
            this.ConfirmThreeButtons(message, tcs.SetResult, title, positive, negative, neutral);
            return tcs.Task;
        }

        #endregion

        /// <summary>
        /// Only forgets the recorded popover; it removes no fragment and leaves
        /// CurrentPopoverChildViewModel unchanged.
        /// </summary>
        public void ClearPopoversData()
        {
            _currentPopoverType = PopoverTypes.NoPopover;
            CurrentPopoverViewModel = null;
        }

        /// <summary>
        /// Inside the popover's child manager, replaces the ControlPlaceholderFrame content with
        /// the unit list; HideUnitsFrame swaps the item list tab fragment back in. Both need a
        /// tagged popover fragment present.
        /// </summary>
        public void ShowUnitsFrame()
        {
            var fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);

            var transition = fragment.ChildFragmentManager.BeginTransaction();
            transition.Replace(Resource.Id.ControlPlaceholderFrame, new LayoutsDialogUnitListFragment(), _fragmentPopover);
            transition.Commit();
        }

        public void HideUnitsFrame()
        {
            var fragment = CurrentFragmentActivity.SupportFragmentManager.FindFragmentByTag(_fragmentPopover);

            var transition = fragment.ChildFragmentManager.BeginTransaction();
            transition.Replace(Resource.Id.ControlPlaceholderFrame, new LayoutsDialogItemListTabFragment(), _fragmentPopover);
            transition.Commit();
        }
		
		public void Recreate()
		{
			// Recreate destroys and rebuilds the current activity, and later calls pick up
			// whatever CurrentActivity then resolves.
			CurrentActivity.Recreate();
		}

        public void EditContact(Contact contact)
        {
            // The contact's Id is matched as a lookup key by GetId, which turns it into the
            // numeric row id the content URI needs; an empty or whitespace id makes GetId throw.
            string id = contact.Id;
            var contactUri = ContentUris.WithAppendedId(ContactsContract.Contacts.ContentUri, this.GetId(id));

            var intent = new Intent(Intent.ActionView, contactUri);
            // The "finishActivityOnSaveCompleted" extra asks the contacts editor to return once
            // the contact is saved; NewContact starts its activity with the same request code.
            intent.PutExtra("finishActivityOnSaveCompleted", true);
            CurrentActivity.StartActivityForResult(intent, 666);
        }

        public void NewContact()
        {
            // ActionInsert on the contacts URI opens the system screen for creating a contact,
            // with nothing pre-filled.
            var intent = new Intent(Intent.ActionInsert, ContactsContract.Contacts.ContentUri);
            CurrentActivity.StartActivityForResult(intent, 666);
        }

        public void OpenInBrowser(string url)
        {
            // Uri.Parse accepts the string as given, and the chooser lets the user pick which app
            // handles the view intent.
            Android.Net.Uri uriUrl = Android.Net.Uri.Parse(url);
            Intent newIntent = new Intent(Intent.ActionView, uriUrl);
            CurrentActivity.StartActivity(Intent.CreateChooser(newIntent, "Open with"));
        }

        /// <summary>
        /// Decoding, scaling to the requested size and saving all run synchronously on the calling
        /// thread.
        /// </summary>
        public void CreateThumbnailFromFile(IFile file, int size)
        {
            //want to convert the snapshot to a thumbnail here
            ImageHelper.SaveBitmapToFile(ImageHelper.CreateScaledBitmap(BitmapFactory.DecodeFile(file.SnapshotImagePath), size), file.ThumbnailImagePath);
        }




        #region private

        /// <summary>
        /// Returns the numeric _ID of the contact whose lookup column equals id, reading the first
        /// row of the query. When no row matches, it returns -1.
        /// </summary>
        private long GetId(string id)
        {
            bool queryRawContacts = false;

            // A null id and an id of only whitespace are rejected before any query is made.
            if (id == null) throw new ArgumentNullException("id");
            if (id.Trim() == string.Empty) throw new ArgumentException("Invalid ID", "id");

            Android.Net.Uri contentUri = null;
            string contactKey = null;
            
            if(queryRawContacts)
            {
                contentUri = ContactsContract.RawContacts.ContentUri;
                contactKey = "contact_id";
            }
            else
            {
                contentUri = ContactsContract.Contacts.ContentUri;
                contactKey = "lookup";
            }

            // Only the _ID and display name columns are requested, and the result is read from the
            // _ID column.
            string[] projection = { BaseColumns.Id, ContactsContract.ContactsColumns.DisplayName };

            // The id is passed as a selection argument for the "?" placeholder, not joined into
            // the selection text.
            var c = CurrentActivity.ManagedQuery(contentUri, projection, contactKey + " = ?", new string[] { id }, null);

            if (c.MoveToFirst())
            {
                int androidIdColumnIndex = c.GetColumnIndex(projection[0]);
                return c.GetLong(androidIdColumnIndex);
            }

            return -1;
        }

        /// <summary>
        /// Picks a container frame, records the popover state, then swaps the fragment in with a
        /// fade. With no frame found it throws before any state changes.
        /// </summary>
        private void ShowPopover(Fragment newFragment, IMvxViewModel viewModel, PopoverTypes popoverType)
        {
            int popoverResource = -1;

            // On tablets each popover type has its own frame. On phones every type shares
            // FullscreenFragmentFrame.
            if (IsTabletDevice)
            {
                // For example, on a tablet OpenUrl goes to RightPopoverFrame and SaveImage goes to
                // topRightFragmentFrame; any type without a case leaves -1.
                switch (popoverType)
                {
                    case PopoverTypes.ShareApp:
                    case PopoverTypes.SaveImage:
                        popoverResource = Resource.Id.topRightFragmentFrame;
                        break;
                    case PopoverTypes.LayoutDialog:
                    case PopoverTypes.GroupViews:
                    case PopoverTypes.SaveLayout:
                    case PopoverTypes.LayoutViewCollection:
                    case PopoverTypes.OpenDocuments:
                    case PopoverTypes.EmailView:
                        popoverResource = Resource.Id.LeftPopoverFrame;
                        break;
                    case PopoverTypes.OpenUrl:
                        popoverResource = Resource.Id.RightPopoverFrame;
                        break;
                    case PopoverTypes.Info:
                    case PopoverTypes.WelcomeInfo:
                    case PopoverTypes.NavListRightPanel:
                        popoverResource = Resource.Id.centerFragmentFrame;
                        break;
                }
            }
            else
            {
                popoverResource = Resource.Id.FullscreenFragmentFrame;
            }

            if (popoverResource == -1)
            {
                throw new NotImplementedException();
            }

            // State is recorded before the transaction, so CurrentPopoverType already reports the
            // new type while the commit is still pending.
            CurrentPopoverViewModel = viewModel;
            _currentPopoverType = popoverType;

            FragmentTransaction transition = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();
            transition.SetTransition(FragmentTransaction.TransitFragmentFade);
            // Replace clears whatever the chosen frame held, and the popover tag lets
            // CloseCurrentPopover, the child navigation methods and the units frame methods find
            // this fragment.
            transition.Replace(popoverResource, newFragment, _fragmentPopover);
            transition.Commit();
        }

        #endregion
    }
}
