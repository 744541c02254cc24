/*
 * Implements the app's IUserInteraction service on Android by showing dialogs, popovers, a web
 * banner, a browser pane and contact or file intents on whatever activity MvvmCross reports as the
 * current top one. Popovers are fragments swapped in under one shared tag. The service remembers
 * the current popover type and view model, so showing the same type again is ignored and
 * CloseCurrentPopover can find and remove it. Custom dialogs work by storing callbacks and a view
 * model on this object, which the CustomDialog fragment then reads when it builds itself. Message,
 * confirm and input dialogs run on the UI synchronization context and report through callbacks.
 * Their Async variants wrap those callbacks in a TaskCompletionSource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Android;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Speech;
using System.Globalization;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid;
using Cirrious.MvvmCross.Droid.Fragging;
using Java.Net;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Android.Support.V4.App;
using Cirrious.MvvmCross.ViewModels;
using Android.Preferences;
using Android.Net;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Core.Text;
using Velrilin.Design.TurboViewer.Core.Managers;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.CustomControls.Dialogs;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Views;
using Velrilin.Design.TurboViewer.Views.PopoverViews;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Xamarin.Contacts;
using Fragment = Android.Support.V4.App.Fragment;
using Uri = Android.Net.Uri;
using Java.IO;
using Android.Webkit;

namespace Velrilin.Design.TurboViewer.UserInteraction
{
    public class UserInteraction : IUserInteraction
    {
        /// <summary>
        /// Tag under which the popover fragment is added, later looked up by the navigation, close
        /// and units-frame methods.
        /// </summary>
        private const string _fragmentPopover = "FragmentPopover";
        /// <summary>
        /// Tag of the current page inside a popover's child fragment manager, used when sliding to
        /// the next or previous page.
        /// </summary>
        private const string _childFragment = "Child";
        /// <summary>
        /// Tag used by CloseBrowser to find the fragment that ShowBrowser added.
        /// </summary>
        private const string _browserPopover = "BrowserPopover";
        /// <summary>
        /// Tag used by RemoveBanner to find the fragment that ShowBanner added.
        /// </summary>
        private const string _webBanner = "WebBanner";
        /// <summary>
        /// Request code passed with both contact intents, so results for editing and for inserting
        /// arrive under the same code.
        /// </summary>
        private const int _contactRequestCode = 666;

        /// <summary>
        /// Set in the private ShowPopover and reset to None in ClearPopoversData; the public show
        /// methods compare against it to skip repeats.
        /// </summary>
        private PopoverTypes _currentPopoverType;
        private DialogTypes _currentDialogType;

        public PopoverTypes CurrentPopoverType
        {
            get { return _currentPopoverType; }
        }

        public DialogTypes CurrentDialogType
        {
            get { return _currentDialogType; }
            set { _currentDialogType = value; }
        }

        public IMvxViewModel CurrentPopoverViewModel { get; set; }
        public IMvxViewModel CurrentPopoverChildViewModel { get; set; }
        public IMvxViewModel CurrentBrowserViewModel { get; set; }
        /// <summary>
        /// Set by ShowCustomDialog and read by CustomDialog when it builds; each of its buttons
        /// sets it back to null.
        /// </summary>
        public IMvxViewModel CurrentDialogViewModel { get; set; }

        public bool IsTabletDevice
        {
            // Read from a boolean resource on every access, so the value follows the resources of
            // the current activity's configuration.
            get { return CurrentActivity.Resources.GetBoolean(Resource.Boolean.IsTablet); }
        }

        public string AppVersion
        {
            get
            {
                PackageInfo pInfo = CurrentActivity.PackageManager.GetPackageInfo(CurrentActivity.PackageName, 0);
                return pInfo.VersionName;
            }
        }

        public string AppBuildNumber
        {
            get
            {
                PackageInfo pInfo = CurrentActivity.PackageManager.GetPackageInfo(CurrentActivity.PackageName, 0);
                // Example: a version code of 1234567 gives "34567"; codes of five digits or fewer
                // come back whole.
                string buildNumber = pInfo.VersionCode.ToString(CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(buildNumber) && buildNumber.Length > 4)
                {
                    buildNumber = buildNumber.Substring(buildNumber.Length - 5);
                }
                return buildNumber;
            }
        }

        #region Custom Dialog Properties

        /// <summary>
        /// The four actions are set together by ShowCustomDialog and read by CustomDialog when it
        /// creates its dialog, so a second ShowCustomDialog before the first dialog builds replaces
        /// the first one's callbacks.
        /// </summary>
        public Action CustomDialogOkAction { get; private set; }

        public Action CustomDialogCancelAction { get; private set; }

        public Action CustomDialogSkipAction { get; private set; }

        public Action CustomDialogRetryAction { get; private set; }

        public string CustomDialogCancelTitle { get; private set; }

        public string CustomDialogOkTitle { get; private set; }

        #endregion

        protected Activity CurrentActivity
        {
            // Resolved anew on every access, so it tracks the activity on top at the moment of the
            // call; the alert methods check it for null before building a dialog.
            get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        protected MvxFragmentActivity CurrentFragmentActivity
        {
            // Null when the top activity is not an MvxFragmentActivity; ShowCustomDialog checks
            // for this and then shows nothing.
            get { return CurrentActivity as MvxFragmentActivity; }
        }

        public void ShowCustomDialog(
            MvxViewModel viewModel,
            string title,
            DialogTypes dialogType,
            Action okAction,
            Action cancelAction = null,
            Action skipAction = null,
            Action retryAction = null)
        {

            // Send runs the body on the UI thread and blocks the caller until it finishes, so the
            // fragment's show has been requested before this method returns.
            Application.SynchronizationContext.Send(
                dialogObject =>
                {
                    // -1 marks a dialog type with no layout here. For such types nothing is shown
                    // and the stored actions stay as they were, though CurrentDialogType is
                    // already updated.
                    int layoutId = -1;

                    CurrentDialogType = dialogType;

                    switch(dialogType)
                    {
                        case DialogTypes.ShareSettings:
                            layoutId = Resource.Layout.LayoutsDialogShareSettings;
                            break;

                        case DialogTypes.TimeDaysPicker:
                            layoutId = Resource.Layout.LayoutsDialogDaysTime;
                            break;

                        case DialogTypes.Loading:
                            layoutId = Resource.Layout.LayoutsDialogLoader;
                            break;
                        case DialogTypes.ExportSettings:
                            layoutId = Resource.Layout.LayoutsDialogExportSettings;
                            break;
                    }

                    if(CurrentFragmentActivity == null || layoutId == -1)
                    {
                        return;
                    }

                    // Stored before the fragment is created because CustomDialog reads them from
                    // this service in OnCreateDialog rather than from its arguments.
                    CustomDialogOkAction = okAction;
                    CustomDialogCancelAction = cancelAction;
                    CustomDialogSkipAction = skipAction;
                    CustomDialogRetryAction = retryAction;

                    CurrentDialogViewModel = viewModel;

                    // Only the layout id and title travel in the fragment's bundle.
                    var newFragment = new CustomDialog
                        {
                            Arguments = new Bundle()
                        };
                    
                    newFragment.Arguments.PutInt("LayoutId",layoutId);
                    newFragment.Arguments.PutString("Title", title);


                    newFragment.Show(CurrentFragmentActivity.SupportFragmentManager, "Dialog");
                },
                null);
        }

        public void ShowNavigationPopover(MvxViewModel viewModel, PopoverTypes popoverType)
        {
            // Asking for the type already on screen does nothing, so the popover is not rebuilt.
            if (popoverType == _currentPopoverType)
            {
                return;
            }

            // Removes any other popover first and resets the stored type and view model.
            CloseCurrentPopover();

            // Precondition: viewModel must be a NavigationViewModel; any other type throws
            // InvalidCastException here. Its current view model becomes the popover's child view
            // model.
            CurrentPopoverChildViewModel = ((NavigationViewModel)viewModel).CurrentViewModel;

            ShowPopover(new NavigationPopover(), viewModel, popoverType);
        }

        public void ShowPopover(MvxViewModel viewModel, PopoverTypes popoverType)
        {
            if (popoverType == _currentPopoverType)
            {
                return;
            }

            CloseCurrentPopover();

            // Uses the generic template fragment; the private overload picks the container and
            // records the new state.
            ShowPopover(new PopoverTemplate(), viewModel, popoverType);
        }

        public void ShowWelcomePopover()
        {
            var preferances = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
            // A missing key reads as true, so the first call after install, or after the app's
            // data is cleared, shows the popover.
            var needWelcome = preferances.GetBoolean("NeedWelcome", true);

            if (!needWelcome)            
                return;

            // The flag is cleared before showing, so later calls return early and the welcome
            // popover appears only on that first call.
            var prefEditor = preferances.Edit();
            prefEditor.PutBoolean("NeedWelcome", false);
            prefEditor.Commit();

            ShowPopover(new InfoViewModel(PopoverTypes.WelcomeInfoPopover), PopoverTypes.WelcomeInfoPopover);
        }

        public void ShowSetupContactManagerPopover()
        {
            ShowPopover(new CMRequestAccessViewModel(), PopoverTypes.CMInfoPopover);
        }

        public void ShowBanner()
        {
            // Each call adds another WebBanner under the same tag; RemoveBanner removes one
            // fragment found by that tag.
            var ft = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();
            ft.Add(Resource.Id.webBannerWrapper, new WebBanner(), _webBanner);
            ft.Commit();
        }

        public void RemoveBanner()
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            var fragmentToFind = sfm.FindFragmentByTag(_webBanner);

            // Nothing to remove when no banner has been added.
            if (fragmentToFind == null)
                return;

            var ft = sfm.BeginTransaction();
            ft.Remove(fragmentToFind);
            ft.Commit();
        }

        public void ShowBrowser(MvxViewModel viewModel)
        {
            var newFragment = FragmentFactory.GetFragment(viewModel);

            // View models with no matching fragment leave the browser and CurrentBrowserViewModel
            // untouched.
            if (newFragment == null)
                return;

            var ft = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();

            CurrentBrowserViewModel = viewModel;

            ft.SetTransition((int)Android.Support.V4.App.FragmentTransaction.TransitFragmentFade);
            ft.Add(Resource.Id.browserFragmentContainer, newFragment, _browserPopover);
            ft.Commit();
        }

        public void CloseBrowser()
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            var fragmentToFind = sfm.FindFragmentByTag(_browserPopover);

            // When no browser fragment is found, CurrentBrowserViewModel is left as it is.
            if (fragmentToFind == null)
                return;

            CurrentBrowserViewModel = null;

            var ft = sfm.BeginTransaction();
            ft.SetTransition((int)Android.Support.V4.App.FragmentTransaction.TransitFragmentClose);
            ft.Remove(fragmentToFind);
            ft.Commit();
        }

        public void ShowNextFragment(MvxViewModel nextViewModel)
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            // Precondition: a popover fragment must be present under the popover tag, with a page
            // tagged Child in its child fragment manager.
            var fragmentToFind = sfm.FindFragmentByTag(_fragmentPopover);

            if (fragmentToFind.ChildFragmentManager == null)
                return;

            CurrentPopoverChildViewModel = nextViewModel;

            // Get current Child Fragment
            var curChildFragment = fragmentToFind.ChildFragmentManager.FindFragmentByTag(_childFragment);

            // A child fragment's own manager is the popover's child manager, so the replacement
            // stays inside the popover.
            var fm = curChildFragment.FragmentManager;
            var fingFragment = FragmentFactory.GetFragment(nextViewModel);
            var ft = fm.BeginTransaction();

            // Slides the new page in from the right and the old one out to the left;
            // ShowPreviousFragment uses the mirror pair.
            ft.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);

            // Keeps the Child tag on the new page so that the next call can find it again.
            ft.Replace(Resource.Id.contentRelativeWrapper, fingFragment, _childFragment);
            ft.Commit();
        }

        public void ShowPreviousFragment(MvxViewModel previousViewModel)
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            var fragmentToFind = sfm.FindFragmentByTag(_fragmentPopover);

            if (fragmentToFind.ChildFragmentManager == null)
                return;

            CurrentPopoverChildViewModel = previousViewModel;

            // Get current Child Fragment
            var curChildFragment = fragmentToFind.ChildFragmentManager.FindFragmentByTag(_childFragment);

            var fm = curChildFragment.FragmentManager;
            var fingFragment = FragmentFactory.GetFragment(previousViewModel);
            var ft = fm.BeginTransaction();

            // Same steps as ShowNextFragment with the slide directions reversed, so moving back
            // enters from the left.
            ft.SetCustomAnimations(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);

            ft.Replace(Resource.Id.contentRelativeWrapper, fingFragment, _childFragment);
            ft.Commit();
        }

        public void CloseCurrentPopover()
        {
            // No popover is recorded, so there is nothing to remove and the state is already
            // clear.
            if (_currentPopoverType == PopoverTypes.None)
            {
                return;
            }
            

            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            var fragmentToFind = sfm.FindFragmentByTag(_fragmentPopover);

            if (fragmentToFind != null)
            {
                var ft = sfm.BeginTransaction();
                ft.SetTransition((int)Android.Support.V4.App.FragmentTransaction.TransitFragmentClose);
                ft.Remove(fragmentToFind);
                ft.Commit();
            }

            // Resets the state even when the fragment was already gone, so a later show of the
            // same type is not ignored.
            ClearPopoversData();
        }

        public void Confirm(string message, Action okClicked, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            // Adapts the bool callback: okClicked runs only on a true answer, so cancelling or
            // dismissing calls nothing.
            Confirm(message, (confirmed) =>
                {
                    if (confirmed)
                        okClicked();
                }, title, okButton, cancelButton);
        }

        /// <summary>
        /// Attempt to open the file in "Open With" Dialog
        /// </summary>
        /// <param name="fullFilePath"></param>
        public void OpenInAction(string fullFilePath)
        {
            Intent intent = new Intent(Intent.ActionView);
            Java.IO.File file = new Java.IO.File(fullFilePath);
            var fileUri = Uri.FromFile(file);
            
            string mimeType = null;
            // The extension is taken from the file URI's string; for report.pdf it is "pdf", which
            // the MIME map then turns into a type.
            string extension = MimeTypeMap.GetFileExtensionFromUrl(fileUri.ToString());
            if (extension != null)
            {
                MimeTypeMap mime = MimeTypeMap.Singleton;
                mimeType = mime.GetMimeTypeFromExtension(extension);
            }
            // When the extension or its type is unknown, the intent carries only the URI and apps
            // are matched without a type.
            if (mimeType != null)
                intent.SetDataAndType(fileUri, mimeType);
            else
                intent.SetData(fileUri);
            // Wrapping the intent in a chooser makes Android offer the list of apps instead of
            // opening a default one.
            CurrentActivity.StartActivity(Intent.CreateChooser(intent, "Open with"));
        }

        /// <summary>
        /// Post queues the dialog and returns at once; the answer arrives later through the
        /// callback. The callback gets false if there is no current activity or the dialog is cancelled.
        /// </summary>
        public void Confirm(string message, Action<bool> answer, string title = null, string okButton = "OK", string cancelButton = "Cancel")
        {
            Application.SynchronizationContext.Post(
                _ =>
                    {
                        if (CurrentActivity == null)
                        {
                            if (answer != null) answer(false);
                            return;
                        }

                        // Show returns the dialog, so the cancel handler below is attached to the
                        // dialog now on screen.
                        new AlertDialog.Builder(CurrentActivity)
                            .SetMessage(message)
                            .SetTitle(title)
                            .SetPositiveButton(okButton, (s, a) => { if (answer != null) answer(true); })
                                // Ok button
                            .SetNegativeButton(cancelButton, (s, a) => { if (answer != null) answer(false); })
                                // Cancel Button
                            .Show().CancelEvent += (s, a) => { if (answer != null) answer(false); };
                    }, null);
        }

        /// <summary>
        /// The task gives false if no activity is current or the dialog is dismissed without
        /// pressing a button.
        /// </summary>
        public Task<bool> ConfirmAsync(string message, string title = "", string okButton = "OK", string cancelButton = "Cancel")
        {
            var tcs = new TaskCompletionSource<bool>();
            // tcs.SetResult serves directly as the answer callback, so the task completes with the
            // bool that Confirm reports.
            Confirm(message, tcs.SetResult, title, okButton, cancelButton);
            return tcs.Task;
        }

        public void Alert(string message, Action done = null, string title = "", string okButton = "OK")
        {
            // Posted rather than sent, so the method returns before the alert is shown; done runs
            // later on the UI thread.
            Application.SynchronizationContext.Post(
                _ =>
                    {
                        if (CurrentActivity == null)
                        {
                            // Even with no activity, done still runs, so the task from AlertAsync
                            // still completes.
                            if (done != null) done();
                            return;
                        }

                        new AlertDialog.Builder(CurrentActivity)
                            .SetMessage(message)
                            .SetTitle(title)
                            .SetPositiveButton(
                                okButton, delegate
                                    {
                                        if (done != null) done();
                                    }) // Ok button
                            .Show().CancelEvent += (s, a) => { if (done != null) done(); };
                    }, null);
        }

        /// <summary>
        /// Like ConfirmAsync, this also completes if no alert is shown or it is dismissed without
        /// a button press.
        /// </summary>
        public Task AlertAsync(string message, string title = "", string okButton = "OK")
        {
            var tcs = new TaskCompletionSource<object>();
            Alert(message, () => tcs.SetResult(null), title, okButton);
            return tcs.Task;
        }

        public void Input(string message, Action<string> okClicked, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            // okClicked runs only when OK was pressed; the text from a cancel or dismissal is
            // discarded.
            Input(message, (ok, text) =>
            {
                if (ok) okClicked(text);
            }, placeholder, title, okButton, cancelButton, initialText);
        }

        public void Input(string message, Action<bool, string> answer, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            // Unlike Confirm and Alert, this uses Send, so the caller blocks until the dialog has
            // been built on the UI thread.
            Application.SynchronizationContext.Send(
                _ =>
                    {
                        // With no current activity, answer is not called at all.
                        if (CurrentActivity == null)
                            return;

                        // placeholder becomes the hint and initialText pre-fills the field; both
                        // may be null.
                        var input = new EditText(CurrentActivity) {
                                                                      Hint = placeholder,
                                                                      Text = initialText
                                                                  };

                        new AlertDialog.Builder(CurrentActivity)
                            .SetMessage(message)
                            .SetTitle(title)
                            .SetView(input)
                            .SetPositiveButton(
                                okButton,
                                (s, a) =>
                                    {
                                        // The typed text is passed with every outcome, including
                                        // cancel and dismissal, and the bool tells the outcomes
                                        // apart.
                                        if (answer != null)
                                            answer(true, input.Text);
                                    }
                                // Ok button
                                ).SetNegativeButton(
                                    cancelButton,
                                    (s, a) =>
                                        {
                                            if (answer != null)
                                                answer(false, input.Text);
                                        }
                                // Cancel Button
                                ).Show().CancelEvent += (s, a) =>
                                    {
                                        if (answer != null)
                                            answer(false, input.Text);
                                    };
                    }, null);
        }

        public Task<InputResponse> InputAsync(string message, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
        {
            var tcs = new TaskCompletionSource<InputResponse>();

            // The task completes when Input calls its callback; Ok is false for the cancel button
            // or a dismissal.
            Input(message, (ok, text) => tcs.SetResult(new InputResponse { Ok = ok, Text = text }), placeholder, title, okButton, cancelButton, initialText);

            return tcs.Task;
        }

        public void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe")
        {
            // Posted, so the call returns at once. Only the three buttons call answer, so no
            // answer arrives when there is no activity or the dialog is dismissed without a
            // button.
            Application.SynchronizationContext.Post(
                _ =>
                    {
                        if (CurrentActivity == null)
                            return;

                        new AlertDialog.Builder(CurrentActivity)
                            .SetMessage(message)
                            .SetTitle(title)
                            .SetPositiveButton(
                                positive,
                                (s, a) =>
                                    {
                                        if (answer != null)
                                            answer(ConfirmThreeButtonsResponse.OK);
                                    })
                                // Ok button
                            .SetNegativeButton(
                                negative,
                                (s, a) =>
                                    {
                                        if (answer != null)
                                            answer(ConfirmThreeButtonsResponse.Cancel);
                                    })
                                // Cancel Button
                            .SetNeutralButton(
                                neutral,
                                (s, a) =>
                                    {
                                        if (answer != null)
                                            answer(ConfirmThreeButtonsResponse.Maybe);
                                    })
                                // Maybe Button
                            .Show();
                    }, null);
        }

        public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe")
        {
            var tcs = new TaskCompletionSource<ConfirmThreeButtonsResponse>();
            // The task completes with the response of the button that was pressed.
            ConfirmThreeButtons(message, tcs.SetResult, title, positive, negative, neutral);
            return tcs.Task;
        }

        public void ClearPopoversData()
        {         
            // Clearing the type lets the next ShowPopover or ShowNavigationPopover of any type go
            // ahead.
            _currentPopoverType = PopoverTypes.None;
            CurrentPopoverViewModel = null;
        }

        public void ShowUnitsFrame()
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            // Precondition: the popover fragment must exist under the popover tag.
            var fragmentToFind = sfm.FindFragmentByTag(_fragmentPopover);
            
            var ft = fragmentToFind.ChildFragmentManager.BeginTransaction();
            // Swaps the popover's content area to the unit list, and HideUnitsFrame swaps the item
            // list tab back in. The inner fragment reuses the popover tag, but inside the child
            // manager, so the outer lookup by that tag still finds the popover.
            ft.Replace(Resource.Id.layoutsDialogContentWrapper, new LayoutsDialogUnitListFragment(), _fragmentPopover);
            ft.Commit();
        }

        public void HideUnitsFrame()
        {
            var sfm = CurrentFragmentActivity.SupportFragmentManager;
            var fragmentToFind = sfm.FindFragmentByTag(_fragmentPopover);

            var ft = fragmentToFind.ChildFragmentManager.BeginTransaction();
            ft.Replace(Resource.Id.layoutsDialogContentWrapper, new LayoutsDialogItemListTabFragment(), _fragmentPopover);
            ft.Commit();
        }

        public void Recreate()
        {
            CurrentActivity.Recreate();
        }

        public void EditContact(Contact contact)
        {
            var lookupId = contact.Id;
            var lookUri = ContactsContract.Contacts.ContentUri;

            // contact.Id is treated as a lookup key, and GetId resolves it to the numeric row id
            // that the content URI needs.
            var contactUri = ContentUris.WithAppendedId(lookUri, GetId(lookupId));
            
            var mIntent = new Intent(Intent.ActionView, contactUri);
            // This extra asks the contacts editor to finish after saving, so control returns to
            // this app.
            mIntent.PutExtra("finishActivityOnSaveCompleted", true);

            CurrentActivity.StartActivityForResult(mIntent, _contactRequestCode);
        }

        public void NewContact()
        {   
            var mIntent = new Intent(Intent.ActionInsert, ContactsContract.Contacts.ContentUri);
            // Opens the system insert screen for a new contact; the result comes back under the
            // same request code as EditContact.
            CurrentActivity.StartActivityForResult(mIntent, _contactRequestCode);
        }

        public void OpenInBrowser(string url)
        {
            var uri = Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            // The URL goes through the same "Open with" chooser as OpenInAction, so the user picks
            // the app.
            CurrentActivity.StartActivity(Intent.CreateChooser(intent, "Open with"));
        }

        public void CreateThumbnailFromFile(IFile file, int size)
        {
            // Decodes the snapshot at full size, scales it with ImageHelper according to size, and
            // writes the result to the file's thumbnail path.
            var snapBitmap = BitmapFactory.DecodeFile(file.SnapshotImagePath);

            var thumbnailBitmap = ImageHelper.CreateScaledBitmap(snapBitmap, size);

            ImageHelper.SaveBitmapToFile(thumbnailBitmap, file.ThumbnailImagePath);
        }

        private long GetId(string id)
        {
            bool isLookupKey = true;

            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }

            // Ids that are only whitespace are rejected as well as empty ones.
            if (id.Trim() == string.Empty)
            {
                throw new System.ArgumentException("Invalid ID", "id");
            }

            // Determine URI and ID column name based on whether id is raw or lookup-based contact id.
            Uri lookupUri;
            string idColumnName;

            if (isLookupKey)
            {
                lookupUri = ContactsContract.Contacts.ContentUri;
                idColumnName = ContactsContract.Contacts.InterfaceConsts.LookupKey;
            }
            else
            {
                lookupUri = ContactsContract.RawContacts.ContentUri;
                idColumnName = ContactsContract.RawContacts.InterfaceConsts.ContactId;
            }

            // Build URI for looking up contact in Contacts content provider. The first column (_ID)
            // holds the contact's internal ID.
            string[] projection = new string[] { ContactsContract.Contacts.InterfaceConsts.Id, ContactsContract.Contacts.InterfaceConsts.DisplayName };

            // Perform query within specified URI. Search will match contact ID
            // based on the idColumnName value provided.
            ICursor cursor = CurrentActivity.ManagedQuery(lookupUri, projection, (idColumnName) + " = ?", new string[] { id }, null);
            
            // Move to first item in cursor.
            if (cursor.MoveToFirst())
            {
                // Obtain ordinal of column from column index
                int columnIndex = cursor.GetColumnIndex(projection[0]);

                // Obtain ID for matching contact using column index
                long contactId = cursor.GetLong(columnIndex);

                return contactId;
            }

            // When no contact has that key, -1 is returned instead of an exception.
            return -1;
        }

        #region Private Methods

        private void ShowPopover(Fragment newFragment, IMvxViewModel viewModel, PopoverTypes popoverType)
        {

            // -1 means no container has been chosen yet.
            int flId = -1;

            // On tablets each popover type has its own container; on phones every type shares
            // popoverFragmentContainer.
            if (IsTabletDevice)
            {
                switch (popoverType)
                {
                    case PopoverTypes.AsIsPopover:
                    case PopoverTypes.SendCryptoCurrency:
                        flId = Resource.Id.popoverTabletTopWrapper;
                        break;
                    case PopoverTypes.ChatListPopover:
                    case PopoverTypes.ChatPopover:
                    case PopoverTypes.CloudListPopover:
                    case PopoverTypes.MapNavigationView:
                    case PopoverTypes.ManualPopover:
                    case PopoverTypes.SettingsPopover:
                        flId = Resource.Id.popoverTabletBottomWrapper;
                        break;

                    case PopoverTypes.NearbyListFragmentPopover:
                        flId = Resource.Id.popoverTabletSideWrapper;
                        break;

                    case PopoverTypes.CryptoCurrencyCalc:
                    case PopoverTypes.WelcomeInfoPopover:
                    case PopoverTypes.CMInfoPopover:
                        flId = Resource.Id.popoverTabletMiddleWrapper;
                        break;

                    default:
                        break;
                }
            }

            else
                flId = Resource.Id.popoverFragmentContainer;

            // Reached only on a tablet with a type not listed above; no state has been changed
            // before the throw.
            if (flId == -1)
                throw new NotImplementedException();

            // State is recorded before the transaction commits, so a repeat call for the same type
            // is ignored right away.
            CurrentPopoverViewModel = viewModel;
            _currentPopoverType = popoverType;

            var ft = CurrentFragmentActivity.SupportFragmentManager.BeginTransaction();
            ft.SetTransition((int)Android.Support.V4.App.FragmentTransaction.TransitFragmentFade);
            // Replace removes any fragment already in that container and tags the new one, so
            // CloseCurrentPopover and the navigation methods can find it.
            ft.Replace(flId, newFragment, _fragmentPopover);
            ft.Commit();
        }

        #endregion
    }
}
