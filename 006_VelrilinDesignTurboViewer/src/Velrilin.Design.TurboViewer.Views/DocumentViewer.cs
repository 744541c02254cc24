using Android.App;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views
{
    /// <summary>
    /// The drawing screen: the drawing view, the toolbars and the frame the popovers open in. Its
    /// view model follows the activity's resume, pause and destroy.
    /// </summary>
    [Activity(Theme = "@style/DocumentViewerTheme")]
    public class DocumentViewer : MvxFragmentActivity
    {
        public DocumentViewerViewModel DocumentViewerViewModel
        {
            get { return (DocumentViewerViewModel)ViewModel; }
        }

        protected override void OnViewModelSet()
        {
            SetContentView(Resource.Layout.PhoneDocumentViewer);
        }

        /// <summary>
        /// Back closes the open popover, which covers the phone's screen; without one it leaves the
        /// drawing as the file manager button does, saving the scene and clearing the popover state.
        /// </summary>
        public override void OnBackPressed()
        {
            var userInteraction = Mvx.Resolve<IUserInteraction>();
            if (userInteraction.CurrentPopoverType != PopoverTypes.NoPopover)
            {
                userInteraction.CloseCurrentPopover();
                return;
            }
            DocumentViewerViewModel.LoadFileManagerCommand.Execute(null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            DocumentViewerViewModel.OnResume();
        }

        protected override void OnPause()
        {
            DocumentViewerViewModel.OnPause();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            DocumentViewerViewModel.OnDestroy();
            base.OnDestroy();
        }
    }
}
