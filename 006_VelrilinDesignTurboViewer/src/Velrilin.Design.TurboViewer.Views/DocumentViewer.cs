using System.Windows.Input;
using Android.App;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;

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
            var viewModel = DocumentViewerViewModel;
            SetTool(Resource.Id.AddLine, viewModel.AddLineCommand, CommandID.Line);
            SetTool(Resource.Id.AddCircle, viewModel.AddCircleCommand, CommandID.Circle);
            SetTool(Resource.Id.AddRectangle, viewModel.AddRectangleCommand, CommandID.Rect);
            SetTool(Resource.Id.AddCloud, viewModel.AddCloudCommand, CommandID.Cloud);
            SetTool(Resource.Id.AddLeader, viewModel.AddLeaderCommand, CommandID.Leader);
            SetTool(Resource.Id.AddText, viewModel.AddTextCommand, CommandID.Text);
            SetTool(Resource.Id.AddDimension, viewModel.AddDimensionCommand, CommandID.Dimension);
            SetTool(Resource.Id.AddAngle, viewModel.AddAngleCommand, CommandID.Angle);
            SetTool(Resource.Id.AddPerimeter, viewModel.AddPerimeterCommand, CommandID.Perimeter);
            SetTool(Resource.Id.AddHighlighter, viewModel.AddHighlighterCommand, CommandID.Hilight);
            SetTool(Resource.Id.AddAutoShape, viewModel.AddAutoShapeCommand, CommandID.AutoShape);
            SetTool(Resource.Id.AddSectionShow, viewModel.AddSectionShowCommand, CommandID.SectionShow);
            SetTool(Resource.Id.AddSectionEdit, viewModel.AddSectionEditCommand, CommandID.SectionEdit);
            SetTool(Resource.Id.AddSectionXY, viewModel.AddSectionXYCommand, CommandID.SectionXY);
            SetTool(Resource.Id.AddSectionYZ, viewModel.AddSectionYZCommand, CommandID.SectionYZ);
            SetTool(Resource.Id.AddSectionXZ, viewModel.AddSectionXZCommand, CommandID.SectionXZ);
            SetTool(Resource.Id.AddSectionPlane, viewModel.AddSectionPlaneCommand, CommandID.SectionPlane);
        }

        /// <summary>
        /// A tool button runs its command with the tool's CommandID, which the command takes as its
        /// parameter (a layout binding can hand it no enum value).
        /// </summary>
        private void SetTool(int buttonId, ICommand command, CommandID tool)
        {
            FindViewById(buttonId).Click += (sender, e) => command.Execute(tool);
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
