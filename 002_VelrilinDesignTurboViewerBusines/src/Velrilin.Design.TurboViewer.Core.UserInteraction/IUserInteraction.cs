/*
 * ViewModelBase and WebViewModelBase reach this through Mvx.Resolve to close the current popover,
 * close the browser and show an error alert.
 */
using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// What the view models ask of the screen: popovers, the browser frame, custom dialogs, message
    /// boxes, and handing files, addresses and contacts to other apps. It also holds the state the
    /// popover and dialog views read when they are built.
    /// </summary>
    public interface IUserInteraction
    {
        PopoverTypes CurrentPopoverType { get; }

        DialogTypes CurrentDialogType { get; }

        IMvxViewModel CurrentPopoverViewModel { get; }

        IMvxViewModel CurrentPopoverChildViewModel { get; }

        IMvxViewModel CurrentBrowserViewModel { get; }

        /// <summary>
        /// This is the only settable Current property, so the dialog view model can be replaced
        /// from outside, unlike the popover and browser view models.
        /// </summary>
        IMvxViewModel CurrentDialogViewModel { get; set; }

        bool IsTabletDevice { get; }

        string AppVersion { get; }

        string AppBuildNumber { get; }

        /// <summary>
        /// Named after the action parameters of ShowCustomDialog. DialogViewModel's SkipAction and
        /// RetryAction flags say whether a dialog offers the last two.
        /// </summary>
        Action CustomDialogOkAction { get; }

        Action CustomDialogCancelAction { get; }

        Action CustomDialogSkipAction { get; }

        Action CustomDialogRetryAction { get; }

        /// <summary>
        /// Only okAction is required; cancelAction, skipAction and retryAction default to null, so
        /// a caller passes only the buttons it handles.
        /// </summary>
        void ShowCustomDialog(MvxViewModel viewModel, string title, DialogTypes dialogType, Action okAction, Action cancelAction = null, Action skipAction = null, Action retryAction = null);

        void ShowNavigationPopover(MvxViewModel viewModel, PopoverTypes popoverType);

        void ShowPopover(MvxViewModel viewModel, PopoverTypes popoverType);

        void ShowWelcomePopover();

        void ShowBrowser(MvxViewModel viewModel);

        /// <summary>
        /// WebViewModelBase.ClosePopover calls this first, then hands the file system to its
        /// callback only if a callback was given and the file system is connected.
        /// </summary>
        void CloseBrowser();

        void ShowBanner();

        void ShowNextFragment(MvxViewModel nextViewModel);

        void ShowPreviousFragment(MvxViewModel previousViewModel);

        /// <summary>
        /// ViewModelBase.ClosePopover calls this.
        /// </summary>
        void CloseCurrentPopover();

        void ClearPopoversData();

        void ShowUnitsFrame();

        void HideUnitsFrame();

        /// <summary>
        /// The callback gets a single bool for the choice. Title defaults to null here but to an
        /// empty string in Alert.
        /// </summary>
        void Confirm(string message, Action<bool> answer, string title = null, string okButton = "OK", string cancelButton = "Cancel");

        void Alert(string message, Action done = null, string title = "", string okButton = "OK");

        /// <summary>
        /// Same defaults as Alert, but it returns a Task in place of the done callback.
        /// </summary>
        Task AlertAsync(string message, string title = "", string okButton = "OK");

        /// <summary>
        /// The answer gets the OK flag and the typed text, the same pair InputResponse holds.
        /// </summary>
        void Input(string message, Action<bool, string> answer, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null);

        void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = "Yes", string negative = "No", string neutral = "Maybe");

        void OpenInAction(string fullFilePath);

        void OpenInBrowser(string url);

        void EditContact(Contact contact);

        void NewContact();

        void CreateThumbnailFromFile(IFile file, int size);
    }
}
