/*
 * Drives the drawing viewer screen. It resolves a drawing controller and a progress service, turns
 * a file path into a loaded drawing, and exposes commands and visibility flags for the view to
 * bind to. Init is the entry point: plain files go straight to Initialize, while .tap archives are
 * first unpacked on a background task, sometimes after a dialog about an existing drawing with the
 * same name. Initialize sets DrawingFile, asks the controller to load it, and may ask about cloud
 * conversion. Progress and completion return through controller events that OnResume subscribes
 * and OnPause and OnDestroy unsubscribe, and the progress service polls UpdateProgress and calls
 * back into the Action properties to raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CSLib.Net.Annotations;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels.Dialogs;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.ProgressBar;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Navigation;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;

namespace Velrilin.Design.TurboViewer.Business.ViewModels
{
    public partial class DocumentViewerViewModel : ViewModelBase, IProgressBar
    {
        public DocumentViewerViewModel()
        {
            // Both dependencies come from InstanceResolver rather than from constructor
            // parameters, so they must be registered before this view model is created.
            // DrawingController is marked NotNull and is used without null checks in every member
            // below.
            DrawingController = InstanceResolver.Resolve<IDrawingController>();
            _progressService = InstanceResolver.Resolve<IProgressService>();

            // A sensitivity whose magnitude is below 1e-7 counts as unset and gets the fixed value
            // on the next line. Any nonzero value already on the motion manager is kept.
            if (Math.Abs(DrawingController.DeviceMotionManager.Sensitivity) < 0.0000001)
            {
                DrawingController.DeviceMotionManager.Sensitivity = 2.00799991034728E-06;
            }
            // At this point _isFullScreen still holds its default false, so all five flags become
            // true. The top and bottom toolbar flags are not set here and stay false until
            // ApplyFullScreenSettings runs from OnResume.
            InfoButtonVisible = ProgressbarVisible = LoadFileButtonVisible = LeftToolbarVisible = RightToolbarVisible = (!IsFullScreen);
            // The value is already false, so the setter returns early and raises no change.
            IsFullScreen = false;
        }

        /// <summary>
        /// Lock object taken only by UpdateProgress around the controller's progress read.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Progress service shared with the controller's loading work. OnResume hands it this view
        /// model's change callbacks, and OnPause and OnDestroy set them back to null.
        /// </summary>
        private readonly IProgressService _progressService;
        /// <summary>
        /// Written only through the DrawingFile setter, which also copies the file's name into
        /// LoadedFileName.
        /// </summary>
        private IFile _drawingFile;
        private string _loadedFileName;

        /// <summary>
        /// Each command field stays null until its property is first read. The property then
        /// creates the command once and returns that same instance on every later read.
        /// </summary>
        private Command _addAngleCommand;
        private Command _addAutoShapeCommand;
        private Command _addCircleCommand;
        private Command _addCloudCommand;
        private Command _addDimensionCommand;
        private Command _addHightlighterCommand;
        private Command _saveScreenshotCommand;
        private Command _addLeaderCommand;
        private Command _addLineCommand;
        private Command _addPerimeterCommand;
        private Command _addRectCommand;
        private Command _addSectionEditCommand;
        private Command _addSectionPlaneCommand;
        private Command _addSectionShowCommand;
        private Command _addSectionXYCommand;
        private Command _addSectionXZCommand;
        private Command _addSectionYZCommand;
        private Command _addTextCommand;
        private Command _loadFileManagerCommand;
        private Command _showMenuOptionsCommand;
        private Command _showMarkupsToolsetCommand;
        private Command _showPropertiesPopoverCommand;
        private Command _showLayersPopoverCommand;
        private Command _showLayoutsPopoverCommand;
        private Command _showViewsPopoverCommand;
        private Command _showExportCommand;
        private Command _showSettingsCommand;
        private Command _showRenderPaneCommand;
        private Command _showInfoPopoverCommand;
        private Command _addOnMultilineTextInputNeededCommand;
        private Command _undoCommand;
        private Command _redoCommand;
        private Command _saveAllCommand;
        private Command _deleteEditableEntityCommand;
        private string _screenshotFileName;
        private bool _markupsToolsetVisibility;
        private bool _menuOptionsVisibility;
        private ICommand _entitySelectedCommand;
        private ICommand _setFullScreenCommand;
        private bool _leftToolbarVisible;
        private bool _rightToolbarVisible;
        private bool _loadFileButtonVisible;
        private bool _infoButtonVisible;
        private bool _progressBarVisible;
        private bool _isFullScreen;
        private bool _bottomToolbarVisible;
        private bool _topToolbarVisible;
        private bool _turnOffFullScreenButtonVisible;

        /// <summary>
        /// AddEditMarkupEntity handles every markup and section tool command. The bound view passes
        /// the tool's CommandID as the first parameter, and that value alone selects the tool.
        /// </summary>
        public ICommand AddAngleCommand
        {
            get { return _addAngleCommand ?? (_addAngleCommand = new Command(AddEditMarkupEntity)); }
        }

        /// <summary>
        /// Exposed as the concrete Command type, whose InvertedExecute flag AddEditMarkupEntity
        /// flips to switch the auto-shape tool on and off.
        /// </summary>
        public Command AddAutoShapeCommand
        {
            get { return _addAutoShapeCommand ?? (_addAutoShapeCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddCircleCommand
        {
            get { return _addCircleCommand ?? (_addCircleCommand = new Command(AddEditMarkupEntity)); }
        }

        /// <summary>
        /// Concrete Command for the same reason: its InvertedExecute flag holds the on/off state of
        /// the cloud tool.
        /// </summary>
        public Command AddCloudCommand
        {
            get { return _addCloudCommand ?? (_addCloudCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddDimensionCommand
        {
            get { return _addDimensionCommand ?? (_addDimensionCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddHighlighterCommand
        {
            get { return _addHightlighterCommand ?? (_addHightlighterCommand = new Command(AddEditMarkupEntity)); }
        }

        /// <summary>
        /// Concrete Command whose InvertedExecute flag holds the leader toggle. It is also cleared
        /// by AddOnMultilineTextInputNeededCommandExecute.
        /// </summary>
        public Command AddLeaderCommand
        {
            get { return _addLeaderCommand ?? (_addLeaderCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddLineCommand
        {
            get { return _addLineCommand ?? (_addLineCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddPerimeterCommand
        {
            get { return _addPerimeterCommand ?? (_addPerimeterCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddRectangleCommand
        {
            get { return _addRectCommand ?? (_addRectCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionEditCommand
        {
            get { return _addSectionEditCommand ?? (_addSectionEditCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionPlaneCommand
        {
            get { return _addSectionPlaneCommand ?? (_addSectionPlaneCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionShowCommand
        {
            get { return _addSectionShowCommand ?? (_addSectionShowCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionXYCommand
        {
            get { return _addSectionXYCommand ?? (_addSectionXYCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionXZCommand
        {
            get { return _addSectionXZCommand ?? (_addSectionXZCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddSectionYZCommand
        {
            get { return _addSectionYZCommand ?? (_addSectionYZCommand = new Command(AddEditMarkupEntity)); }
        }

        public ICommand AddTextCommand
        {
            get { return _addTextCommand ?? (_addTextCommand = new Command(AddEditMarkupEntity)); }
        }

        /// <summary>
        /// Toggles the options menu and closes the markups toolset. ShowMarkupsToolset does the
        /// reverse, so at most one of the two is open.
        /// </summary>
        public ICommand ShowMenuOptionsCommand
        {
            get { return _showMenuOptionsCommand ?? (_showMenuOptionsCommand = new Command(ShowMenuOptions)); }
        }

        public ICommand ShowMarkupsToolsetCommand
        {
            get
            {
                return _showMarkupsToolsetCommand ??
                       (_showMarkupsToolsetCommand = new Command(ShowMarkupsToolset));
            }
        }

        /// <summary>
        /// Each popover command resolves IUserInteraction when it runs and builds a new dialog view
        /// model on every run, so this class keeps no popover instance between openings.
        /// </summary>
        public ICommand ShowPropertiesPopoverCommand
        {
            get
            {
                return _showPropertiesPopoverCommand ??
                       (_showPropertiesPopoverCommand = new Command(obj =>
                       Mvx.Resolve<IUserInteraction>()
                           .ShowPopover(new EditableObjectPropertiesViewModel(), PopoverTypes.Edit)));
            }
        }


        public ICommand ShowInfoPopoverCommand
        {
            get
            {
                return _showInfoPopoverCommand ??
                       (_showInfoPopoverCommand = new Command(obj =>
                       Mvx.Resolve<IUserInteraction>()
                           .ShowPopover(new InfoViewModel(), PopoverTypes.Info)));
            }
        }
        /// <summary>
        /// Full-screen toggling closes any open popover first. See OnSetFullScreenCommandExecute.
        /// </summary>
        public ICommand SetFullScreenCommand
        {
            get { return _setFullScreenCommand ?? (_setFullScreenCommand = new Command(OnSetFullScreenCommandExecute)); }
        }

        public ICommand ShowLayersPopoverCommand
        {
            get
            {
                return _showLayersPopoverCommand ??
                       (_showLayersPopoverCommand = new Command(obj => Mvx.Resolve<IUserInteraction>()
                           .ShowPopover(new LayersDialogViewModel(), PopoverTypes.Layers)));
            }
        }

        public ICommand ShowLayoutsPopoverCommand
        {
            get
            {
                return _showLayoutsPopoverCommand ??
                       (_showLayoutsPopoverCommand = new Command(obj =>
                                                                 Mvx.Resolve<IUserInteraction>()
                                                                     .
                                                                     ShowPopover(
                                                                         new LayoutsDialogViewModel(),
                                                                         PopoverTypes.Layouts)));
            }
        }

        public ICommand ShowViewsPopoverCommand
        {
            get
            {
                return _showViewsPopoverCommand ??
                       (_showViewsPopoverCommand = new Command(obj =>
                       Mvx.Resolve<IUserInteraction>()
                           .ShowPopover(new ViewsDialogViewModel(), PopoverTypes.Views)));
            }
        }

        public ICommand ShowRenderPaneCommand
        {
            get
            {
                return _showRenderPaneCommand ??
                       (_showRenderPaneCommand =
                        new Command(
                        command =>
                        Mvx.Resolve<IUserInteraction>()
                            .ShowPopover(new RenderViewModel(), PopoverTypes.Renderer)));
            }
        }

        /// <summary>
        /// Unlike the other popovers, export goes through ShowNavigationPopover with a
        /// NavigationViewModel.
        /// </summary>
        public ICommand ShowExportCommand
        {
            get
            {
                return _showExportCommand ??
                       (_showExportCommand = new Command(command =>
                       Mvx.Resolve<IUserInteraction>()
                           .ShowNavigationPopover(new NavigationViewModel(), PopoverTypes.Exporter)));
            }
        }

        public ICommand ShowSettingsCommand
        {
            get
            {
                return _showSettingsCommand ??
                       (_showSettingsCommand = new Command(command => Mvx.Resolve<IUserInteraction>()
                           .ShowPopover(new SettingsDialogViewModel(), PopoverTypes.Settings)));
            }
        }

        public ICommand LoadFileManagerCommand
        {
            get
            {
                return _loadFileManagerCommand ??
                       (_loadFileManagerCommand = new Command(obj =>
                           {
                               // The scene is saved and popover data is cleared before the file
                               // manager is shown. Only after that is this view model closed.
                               DrawingController.SaveScene();
                               Mvx.Resolve<IUserInteraction>().ClearPopoversData();
                               ShowViewModel<FileManagerViewModel>();
                               Close(this);
                           }));
            }
        }

        public ICommand SaveScreenshotCommand
        {
            get { return _saveScreenshotCommand ?? (_saveScreenshotCommand = new Command(SaveScreenshot)); }
        }

        public ICommand UndoCommand
        {
            get { return _undoCommand ?? (_undoCommand = new Command(Undo)); }
        }

        public ICommand RedoCommand
        {
            get { return _redoCommand ?? (_redoCommand = new Command(Redo)); }
        }

        public ICommand SaveAllCommand
        {
            get
            {
                // Saves the scene only, with no redraw and no navigation, unlike
                // LoadFileManagerCommand.
                return _saveAllCommand ?? (_saveAllCommand = new Command(obj => DrawingController.SaveScene()));
            }
        }

        public ICommand AddOnMultilineTextInputNeededCommand
        {
            get
            {
                return _addOnMultilineTextInputNeededCommand ??
                       (_addOnMultilineTextInputNeededCommand = new Command(AddOnMultilineTextInputNeededCommandExecute));
            }
        }

        public ICommand ViewModelEntitySelectedCommand
        {
            // The only AsyncCommand here. It forwards a selection change to whatever popover is
            // currently open.
            get { return _entitySelectedCommand ?? (_entitySelectedCommand = new AsyncCommand(EntitySelectedCommandExecute)); }
        }

        public ICommand ViewModelOpenPropertyDialogCommand
        {
            // Returns the same lazily created instance as ShowPropertiesPopoverCommand, so both
            // bindings share one command.
            get { return ShowPropertiesPopoverCommand; }
        }


        public ICommand DeleteEditableEntityCommand
        {
            get
            {
                return _deleteEditableEntityCommand ??
                       (_deleteEditableEntityCommand =
                        new Command(DeleteEditableEntityCommandExecute));
            }
        }

        #region Properties

        [NotNull]
        public IDrawingController DrawingController { get; private set; }

        public string LoadedFileName
        {
            get { return _loadedFileName; }
            set
            {
                // Setting an equal string raises no notification.
                if (_loadedFileName == value) return;
                _loadedFileName = value;
                RaisePropertyChanged(() => LoadedFileName);
            }
        }

        public string ScreenShotFileName
        {
            get { return _screenshotFileName; }
            set
            {
                if (_screenshotFileName == value) return;
                _screenshotFileName = value;
                RaisePropertyChanged(() => ScreenShotFileName);
                // After the change is raised, the field is reset to null. The getter then returns
                // null, and setting the same name again passes the equality check and notifies
                // again.
                _screenshotFileName = null;
            }
        }

        public bool MarkupsToolsetVisibility
        {
            get { return _markupsToolsetVisibility; }
            set
            {
                if (_markupsToolsetVisibility == value) return;
                _markupsToolsetVisibility = value;
                RaisePropertyChanged(() => MarkupsToolsetVisibility);
            }
        }

        public bool MenuOptionsVisibility
        {
            get { return _menuOptionsVisibility; }
            set
            {
                if (_menuOptionsVisibility == value) return;
                _menuOptionsVisibility = value;
                RaisePropertyChanged(() => MenuOptionsVisibility);
            }
        }

        #region IProgressBar

        public bool IsFileProcessing
        {
            // These getters read the progress service directly. The view refreshes them only when
            // the matching Action below is invoked.
            get { return _progressService.IsProcessing; }
        }

        public int FileLoadingProgress
        {
            get { return _progressService.Progress; }
        }

        public string FileLoadingStatus
        {
            get { return _progressService.Status; }
        }

        public bool ProgressBarVisibility
        {
            get { return _progressService.ProgressBarVisibility; }
        }

        public Action FileLoadingProgressChangedAction
        {
            // Each read builds a new delegate that raises the change for one property. OnResume
            // passes these to the progress service for it to invoke.
            get { return () => RaisePropertyChanged(() => FileLoadingProgress); }
        }

        public Action FileLoadingStatusChangedAction
        {
            get { return () => RaisePropertyChanged(() => FileLoadingStatus); }
        }

        public Action IsFileProcessingChangedAction
        {
            get { return () => RaisePropertyChanged(() => IsFileProcessing); }
        }

        public Action ProgressBarVisibilityChangedAction
        {
            get { return () => RaisePropertyChanged(() => ProgressBarVisibility); }
        }

        #endregion

        #region MultilineTextInput

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public string MultilineTextInput { get; set; }

        #endregion

        #endregion

        public IFile DrawingFile
        {
            get { return _drawingFile; }
            set
            {
                // Expects a non-null file, since Name is read right after the field is assigned.
                // DrawingFile raises no change of its own; only LoadedFileName does.
                _drawingFile = value;
                LoadedFileName = _drawingFile.Name;
            }
        }

        public bool LeftToolbarVisible
        {
            get { return _leftToolbarVisible; }
            set
            {
                if (value == _leftToolbarVisible) return;
                _leftToolbarVisible = value;
                RaisePropertyChanged(() => LeftToolbarVisible);
            }

        }

        public bool RightToolbarVisible
        {
            get { return _rightToolbarVisible; }
            set
            {
                if (value == _rightToolbarVisible) return;
                _rightToolbarVisible = value;
                RaisePropertyChanged(() => RightToolbarVisible);
            }
        }
        public bool TopToolbarVisible
        {
            get { return _topToolbarVisible; }
            set
            {
                if (value == _topToolbarVisible) return;
                _topToolbarVisible = value;
                RaisePropertyChanged(() => TopToolbarVisible);
            }
        }
        public bool BottomToolbarVisible
        {
            get { return _bottomToolbarVisible; }
            set
            {
                if (value == _bottomToolbarVisible) return;
                _bottomToolbarVisible = value;
                RaisePropertyChanged(() => BottomToolbarVisible);
            }
        }

        public bool LoadFileButtonVisible
        {
            get { return _loadFileButtonVisible; }
            set
            {
                if (_loadFileButtonVisible == value) return;
                _loadFileButtonVisible = value;
                RaisePropertyChanged(() => LoadFileButtonVisible);
            }
        }

        public bool InfoButtonVisible
        {
            get { return _infoButtonVisible; }
            set
            {
                if (value == _infoButtonVisible) return;
                _infoButtonVisible = value;
                RaisePropertyChanged(() => InfoButtonVisible);
            }
        }

        public bool ProgressbarVisible
        {
            get { return _progressBarVisible; }
            set
            {
                if (_progressBarVisible == value) return;
                _progressBarVisible = value;
                RaisePropertyChanged(() => ProgressbarVisible);
            }
        }

        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (value == _isFullScreen) return;
                _isFullScreen = value;
                // Only records the state. Callers pair it with ApplyFullScreenSettings to change
                // the toolbars.
                RaisePropertyChanged(() => IsFullScreen);
            }
        }

        public bool TurnOffFullScreenButtonVisible
        {
            // Shown only while full screen is on, as the single control left to leave it.
            get { return _turnOffFullScreenButtonVisible; }
            set
            {
                if (value == _turnOffFullScreenButtonVisible) return;
                _turnOffFullScreenButtonVisible = value;
                RaisePropertyChanged(() => TurnOffFullScreenButtonVisible);
            }
        }

        public void Init(string loadedFile)
        {
            // A null or empty path loads nothing and shows nothing.
            if (string.IsNullOrEmpty(loadedFile)) return;

            // The extension is lower-cased before the comparison, so a name such as "Plan.TAP"
            // also takes the archive branch.
            if (Path.GetExtension(loadedFile).ToLowerInvariant().Equals(".tap"))
            {
                // Gets the name of the drawing stored inside the archive. An empty name, or an
                // archive path with no directory, ends Init with nothing loaded.
                var drawingFilePath = Packing.GetSourceFileName(loadedFile);
                if (string.IsNullOrEmpty(drawingFilePath)) return;

                var tapFileStorage = Path.GetDirectoryName(loadedFile);
                if (string.IsNullOrEmpty(tapFileStorage)) return;

                // The drawing is unpacked next to the archive. Whether a file with that name
                // already exists there decides whether the user is asked first.
                var drawingFileFullPath = Path.Combine(tapFileStorage, drawingFilePath);
                if (!File.Exists(drawingFileFullPath))
                {
                    // No existing file: unpack under the stored name and replace markups, since
                    // replaceMarkup defaults to true.
                    ExtractTask(loadedFile, drawingFilePath);
                }
                else
                {
                    // The dialog's first callback keeps the existing drawing through a save-as
                    // task before extracting. The second callback unpacks under the stored name
                    // and replaces markups only if the dialog's checkbox was ticked.
                    var viewModel = new ReplaceMarkupDialogViewModel(drawingFileFullPath, false);
                    // Local copies captured by the callbacks, which run after Init has returned.
                    var closureLoadedFile = loadedFile;
                    var closureDrawingFile = drawingFilePath;
                    Mvx.Resolve<IUserInteraction>().ShowCustomDialog(viewModel, "Save file",
                        DialogTypes.ReplaceMarkups,
                        () =>
                            {
                                // Wraps the existing drawing in a one-item save-as task. The
                                // suggested new name is the current name without its extension.
                                var localFile = new LocalFile(new LocalFileSystem(), new FileInfo(drawingFileFullPath));
                                var renameFilesTask = new SaveAsFilesTask(new List<IFileSystemItem> { localFile });
                                var localTask = renameFilesTask;
                                var fileManagerTaskDialogViewModel = new FileManagerTaskDialogViewModel(localTask)
                                {
                                    NewName = Path.GetFileNameWithoutExtension(localFile.Name),
                                };
                                // Task errors go to ShowErrorDialog, which offers resume, skip or
                                // retry choices.
                                renameFilesTask.ErrorOccurred += (sender, args) => ShowErrorDialog(renameFilesTask);
                                // When the task suspends, the user edits the name. OK resumes the
                                // task with that name, and Cancel cancels it.
                                renameFilesTask.Suspended += (sender, args) => Mvx.Resolve<IUserInteraction>().ShowCustomDialog
                                    (
                                    fileManagerTaskDialogViewModel,
                                    localTask.GetTaskName(),
                                    DialogTypes.OkCancel,
                                    () => localTask.Resume(fileManagerTaskDialogViewModel.FileSystemItemName),
                                    localTask.Cancel
                                    );
                                // After a run that was not cancelled, the archive's drawing is
                                // unpacked under the name from the dialog view model, with markups
                                // replaced.
                                renameFilesTask.Completed += (sender, args) =>
                                    {
                                        if (renameFilesTask.IsCancelled) return;
                                        ExtractTask(closureLoadedFile,
                                            fileManagerTaskDialogViewModel.FileSystemItemName);
                                    };
                                // The handlers above are attached before Run, so no event from the
                                // task is missed.
                                renameFilesTask.Run();
                            },
                        () => ExtractTask(closureLoadedFile, closureDrawingFile, viewModel.CheckboxChecked));
                }
            }
            else
                Initialize(loadedFile);
        }

        /// <summary>
        /// Unpacks on a background task and hands the resulting path to Initialize in a
        /// continuation. Any exception from ExtractTap comes back when task.Result is read in that
        /// continuation.
        /// </summary>
        private void ExtractTask(string tapFilePath, string drawingFileName, bool replaceMarkup = true)
        {
            Task.Factory.StartNew(() => ExtractTap(tapFilePath, drawingFileName, replaceMarkup)).
                ContinueWith(
                    task =>
                        {
                            // A null path means the archive folder could not be found, so nothing
                            // is loaded.
                            if (task.Result == null) return;
                            Initialize(task.Result);
                        });
        }

        private string ExtractTap(string tapFilePath, string drawingFileName, bool replaceMarkups)
        {
            // Packing reports unpacking progress through this static property only while it is
            // set. It is set back to null before a normal return.
            Packing.ProgressService = InstanceResolver.Resolve<IProgressService>();
            var tapFileStorage = Path.GetDirectoryName(tapFilePath);
            if (string.IsNullOrEmpty(tapFileStorage)) return null;

            // drawingFile is the name stored in the archive, and drawingFileName is the name to
            // write, which differs when the user picked a new one. Example: stored "a.pdf" and
            // chosen "b" give the path <folder>/b.
            var drawingFile = Packing.GetSourceFileName(tapFilePath);
            var path = Path.Combine(tapFileStorage, drawingFileName);
            Packing.UnpackSourceFile(tapFilePath, tapFileStorage, drawingFile, drawingFileName, true);
            // Describes the unpacked drawing so that its info can be saved and its MarkupPath
            // found.
            IFile file = new LocalFile(InstanceResolver.Resolve<LocalFileSystem>(), new FileInfo(path));

            // Saves the file info first. When markups are replaced, the directory of this file's
            // MarkupPath becomes the target folder for the archive's markup content.
            file.SaveFileInfo();
            if (replaceMarkups)
                Packing.UnpackDirectory(tapFilePath, Path.GetDirectoryName(file.MarkupPath),
                    drawingFile, drawingFileName, true, null);
            Packing.ProgressService = null; 
            return path;
        }

        public override void OnPause()
        {
            // Removes the same eight handlers that OnResume adds. Without this, every later resume
            // would attach another copy, and each event would run the handler more than once.
            DrawingController.FileLoadingComplete -= OnDrawingApiOnFileLoadingComplete;
            DrawingController.FileBodyVectorizationComplete -= OnDrawingControllerFileBodyVectorizationComplete;
            DrawingController.FileLoadingStarted -= OnDrawingControllerFileLoadingStarted;
            DrawingController.FileLoadingAborted -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationAborted -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileLoadingFailed -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationFailed -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationStarted -= OnDrawingControllerFileBodyVectorizationStarted;
            // Detaches the service callbacks so that progress changes stop raising notifications
            // on this view model.
            _progressService.ProgressBarVisibilityChangedAction = null;
            _progressService.ProgressChangedAction = null;
            _progressService.StatusChangedAction = null;
            _progressService.IsProcessingChangedAction = null;
        }

        public override void OnDestroy()
        {
            // Saves the settings before taking the same detach steps as OnPause.
            Mvx.Resolve<ISettingsManager>().SaveSettings();
            DrawingController.FileLoadingComplete -= OnDrawingApiOnFileLoadingComplete;
            DrawingController.FileBodyVectorizationComplete -= OnDrawingControllerFileBodyVectorizationComplete;
            DrawingController.FileLoadingStarted -= OnDrawingControllerFileLoadingStarted;
            DrawingController.FileLoadingAborted -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationAborted -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileLoadingFailed -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationFailed -= OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationStarted -= OnDrawingControllerFileBodyVectorizationStarted;
            _progressService.ProgressBarVisibilityChangedAction = null;
            _progressService.ProgressChangedAction = null;
            _progressService.StatusChangedAction = null;
            _progressService.IsProcessingChangedAction = null;
        }

        public override void OnResume()
        {
            // Settings are reloaded on every resume, before the handlers are attached.
            Mvx.Resolve<ISettingsManager>().LoadSettings();
            DrawingController.FileLoadingComplete += OnDrawingApiOnFileLoadingComplete;
            DrawingController.FileBodyVectorizationStarted += OnDrawingControllerFileBodyVectorizationStarted;
            DrawingController.FileBodyVectorizationComplete += OnDrawingControllerFileBodyVectorizationComplete;
            DrawingController.FileLoadingStarted += OnDrawingControllerFileLoadingStarted;
            // The abort event and three other failure and abort events share one handler, which
            // only stops the progress display.
            DrawingController.FileLoadingAborted += OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationAborted += OnDrawingControllerFileLoadingAborted;
            DrawingController.FileLoadingFailed += OnDrawingControllerFileLoadingAborted;
            DrawingController.FileBodyVectorizationFailed += OnDrawingControllerFileLoadingAborted;
            // Links the progress service to this view model's change notifications. OnPause and
            // OnDestroy undo this link.
            _progressService.ProgressBarVisibilityChangedAction = ProgressBarVisibilityChangedAction;
            _progressService.ProgressChangedAction = FileLoadingProgressChangedAction;
            _progressService.StatusChangedAction = FileLoadingStatusChangedAction;
            _progressService.IsProcessingChangedAction = IsFileProcessingChangedAction;
            // Reapplies the toolbar layout from the stored full-screen state. This is also the
            // first place where the top and bottom toolbar flags are set.
            ApplyFullScreenSettings(IsFullScreen);
        }
        
        private void SaveScreenshot(object[] objects)
        {
            // "hmmss" is a 12-hour clock hour with no leading zero, followed by minutes and
            // seconds. At 3:07:09 PM it gives "30709", so "plan.pdf" becomes "plan_30709.jpg".
            string dateTimeStr = DateTime.Now.ToString("hmmss");
            string fileName = Path.GetFileNameWithoutExtension(LoadedFileName) + "_" + dateTimeStr + ".jpg";
            // The file name is joined by plain string concatenation rather than Path.Combine, so
            // any separator must come from PicturesDirectory.
            string filePath = LocalFileSystem.PicturesDirectory + fileName;
            DrawingController.TakeScreenShot(filePath, false);
        }

        /// <summary>
        /// Expects the auto-shape and cloud command properties to have been read already, because
        /// their fields are used directly below. A null first parameter does nothing.
        /// </summary>
        private void AddEditMarkupEntity(object[] objects)
        {
            if (objects[0] == null)
            {
                return;
            }
            // Choosing any other tool clears the cloud and auto-shape toggles, so the next press
            // of those tools turns them on again instead of off.
            if (_addCloudCommand.InvertedExecute && (CommandID)(objects[0]) != CommandID.Cloud)
            {
                _addCloudCommand.InvertedExecute = false;
            }
            if (_addAutoShapeCommand.InvertedExecute && (int)objects[0] != (int)CommandID.AutoShape)
            {
                _addAutoShapeCommand.InvertedExecute = false;
            }

            int activeTool;
            // A first parameter that is not a CommandID falls back to CommandID.None and goes
            // through the default case.
            var toolCandidate = objects[0] as CommandID? ?? CommandID.None;
            switch (toolCandidate)
            {
                case CommandID.AutoShape:
                    // Trace: on the first press the flag is false, so activeTool is AutoShape, the
                    // flag becomes true, and both the active and loop tools are set. On the second
                    // press the flag is true, so activeTool is -1, the flag becomes false, and
                    // both tools are cleared.
                    activeTool = _addAutoShapeCommand.InvertedExecute ? -1 : (int)objects[0];
                    _addAutoShapeCommand.InvertedExecute = !_addAutoShapeCommand.InvertedExecute;
                    if (activeTool != -1)
                    {
                        DrawingController.SetActiveTool((int)CommandID.AutoShape);
                        DrawingController.SetLoopTool((int)CommandID.AutoShape);
                    }
                    else
                    {
                        DrawingController.SetActiveTool(-1);
                        DrawingController.SetLoopTool(-1);
                    }
                    break;
                case CommandID.Cloud:
                    activeTool = _addCloudCommand.InvertedExecute ? -1 : (int)objects[0];
                    _addCloudCommand.InvertedExecute = !_addCloudCommand.InvertedExecute;
                    if (activeTool != -1)
                    {
                        DrawingController.SetActiveTool((int)CommandID.Cloud);
                        DrawingController.SetLoopTool((int)CommandID.Cloud);
                    }
                    else
                    {
                        DrawingController.SetActiveTool(-1);
                        DrawingController.SetLoopTool(-1);
                    }
                    break;
                case CommandID.Leader:
                    // The leader toggles the same way but sets no loop tool. Its flag is not
                    // cleared when another tool is chosen here.
                    activeTool = _addLeaderCommand.InvertedExecute ? -1 : (int)objects[0];
                    _addLeaderCommand.InvertedExecute = !_addLeaderCommand.InvertedExecute;
                    break;
                default:
                    // Every other tool is set directly, with no toggle and no loop tool.
                    activeTool = (int)toolCandidate;
                    break;
            }

            // This call runs after the switch and sets the active tool again; in the AutoShape and
            // Cloud cases it is the toggle result those cases set with the loop tool.
            DrawingController.SetActiveTool(activeTool);
            // The toolset popup closes after any tool choice.
            MarkupsToolsetVisibility = false;
        }

        private void OnDrawingApiOnFileLoadingComplete(object sender, EventArgs eventArgs)
        {
            // Stops the progress display and may show the missing-items warning before the edition
            // check. Editions without markup stop there.
            FileProcessingComplete();
            ShowMissingsPopover();
            if(!AppEdition.IsMarkupAllowed) return;
            // A new snapshot is taken when the snapshot image is missing or the file info is new,
            // and only if this is the scene's first drawing. Otherwise a 128-pixel thumbnail is
            // created if none exists.
            if ((!File.Exists(DrawingController.LoadedFile.SnapshotImagePath) || DrawingController.LoadedFile.IsNewFileInfo())
                && DrawingController.IsFirstDrawingOfScene)
                DrawingController.TakeScreenShot(null, true);
            else if (!File.Exists(DrawingController.LoadedFile.ThumbnailImagePath))
            {
                Mvx.Resolve<IUserInteraction>().CreateThumbnailFromFile(DrawingController.LoadedFile, 128);
            }

            // Markups, punch list data and label textures are loaded before the single redraw at
            // the end.
            DrawingController.LoadMarkupScene(false);
            DrawingController.LoadPunchlistData();
            DrawingController.UpdateEntityLabelTextures(false);
            DrawingController.Redraw();
        }

        private void OnDrawingControllerFileBodyVectorizationComplete(object sender, EventArgs eventArgs)
        {
            // Material textures are loaded before progress is stopped.
            DrawingController.LoadMaterialTextures();
            FileProcessingComplete();
        }

        private void OnDrawingControllerFileLoadingAborted(object sender, EventArgs eventArgs)
        {
            FileProcessingComplete();
        }
        
        private void ShowMissingsPopover()
        {
            if(!Mvx.Resolve<ISettingsManager>().MissingWarning)
                return;
            // Adds the controller's count for each missing type. Counts of 0, 2 and 1 give 3, and
            // the dialog appears. A total of 0, or the setting turned off, shows nothing.
            var missings = MissingDialogViewModel.MissingTypes.Sum(DrawingController.GetMissingsCount);
            if(!(missings > 0))
                return;
            var viewModel = new MissingDialogViewModel();
            // The dialog's only callback is empty, so closing it just dismisses the warning.
            Mvx.Resolve<IUserInteraction>().ShowCustomDialog(viewModel, "Warning", 
                DialogTypes.Missings, () => { });
        }

        private void OnDrawingControllerFileBodyVectorizationStarted(object sender, EventArgs eventArgs)
        {
            // Loading and vectorization both start the same polling of UpdateProgress at the given
            // interval.
            _progressService.StartProgressWithRefreshInterval(200, UpdateProgress);
        }

        private void OnDrawingControllerFileLoadingStarted(object sender, EventArgs e)
        {
            _progressService.StartProgressWithRefreshInterval(200, UpdateProgress);
        }

        private void ShowMenuOptions(object[] obj)
        {
            MenuOptionsVisibility = !MenuOptionsVisibility;
            MarkupsToolsetVisibility = false;
        }

        private void ShowMarkupsToolset(object[] obj)
        {
            MarkupsToolsetVisibility = !MarkupsToolsetVisibility;
            MenuOptionsVisibility = false;
        }

        private void AddEditableText(bool resultBtn, string editableText)
        {
            // A cancelled input leaves the entity text unchanged.
            if (!resultBtn) return;
            DrawingController.SetEditableText(editableText);
            DrawingController.Redraw();
        }

        private void AddOnMultilineTextInputNeededCommandExecute(object[] obj)
        {
            // The first parameter, when it is a string, becomes the initial text in the input
            // prompt.
            var text = obj[0] as string;
            // Clears the leader toggle that AddEditMarkupEntity reads: the text entry ends the
            // inserted object, so the next leader press turns the tool on.
            _addLeaderCommand.InvertedExecute = false;
            Mvx.Resolve<IUserInteraction>().Input(null, AddEditableText, null, "Text", "OK",
                "Cancel", text);
            DrawingController.SelectedEntityFinishEditing(true);
        }

        private void EntitySelectedCommandExecute(object[] obj)
        {
            var userInteraction = Mvx.Resolve<IUserInteraction>();
            var currentPopover = userInteraction.CurrentPopoverViewModel;
            // Only a popover that implements IDataChanged is told about the selection. Any other
            // popover, or none, is ignored.
            var dataChanged = currentPopover as IDataChanged;
            if (dataChanged != null)
                dataChanged.DataChanged();
        }

        private void Undo(object[] obj)
        {
            // The controller changes state, and then a redraw shows the result. Redo follows the
            // same pattern.
            DrawingController.Undo();
            DrawingController.Redraw();
        }

        private void Redo(object[] obj)
        {
            DrawingController.Redo();
            DrawingController.Redraw();
        }

        private void DeleteEditableEntity(bool resultBtn)
        {
            // A "No" answer from the confirmation leaves the entity in place.
            if (!resultBtn) return;
            DrawingController.SelectedEntityDelete();
            DrawingController.Redraw();
        }

        private void DeleteEditableEntityCommandExecute(object[] obj)
        {
            // With the warning setting off, the delete goes ahead at once, as if "Yes" had been
            // chosen.
            if (DrawingController.DeleteWarning)
                Mvx.Resolve<IUserInteraction>().Confirm("Are you sure you want to delete?", DeleteEditableEntity,
                    "Delete Geometry", "Yes", "No");
            else
                DeleteEditableEntity(true);
        }
        
        private void FileProcessingComplete()
        {
            // Shared ending for completion, abort and failure events.
            _progressService.StopProgress();
        }

        private Tuple<int, ProgressState> UpdateProgress()
        {
            // Called by the progress service on its refresh interval. The cast truncates, so a
            // progress of 0.456 becomes 45.
            lock (_syncRoot)
            {
                float progress;
                ProgressState state;
                DrawingController.GetProgress(out progress, out state);
                return new Tuple<int, ProgressState>((int)(progress * 100), state);
            }
        }

        private void LoadFile()
        {
            // Loads DrawingFile, which Initialize sets just before this call, with both extra
            // arguments null.
            DrawingController.LoadFile(DrawingFile, null, null);
        }

        private void OnSetFullScreenCommandExecute(object[] obj)
        {
            // Closes any popover first, then flips the flag and applies the new layout.
            Mvx.Resolve<IUserInteraction>().CloseCurrentPopover();
            IsFullScreen = !IsFullScreen;
            ApplyFullScreenSettings(IsFullScreen);
        }
        private void ApplyFullScreenSettings(bool isFullScreen)
        {
            // All seven toolbar and button flags take the opposite of full screen, and the exit
            // button takes the same value.
            InfoButtonVisible = ProgressbarVisible = BottomToolbarVisible = TopToolbarVisible = LoadFileButtonVisible = LeftToolbarVisible = RightToolbarVisible = (!isFullScreen);
            TurnOffFullScreenButtonVisible = isFullScreen;
        }
        private void Initialize(string filePath)
        {
            // An unsupported extension shows an alert. Once the alert task finishes, the file
            // manager opens and nothing is loaded. The alert text depends on whether the format is
            // only missing from this edition.
            var fileExtension = Path.GetExtension(filePath);
            var unsupportedWarning = AppEdition.IsExtensionSupported(fileExtension);
            if (unsupportedWarning != SupportedExtension.Supported)
            {
                Mvx.Resolve<IUserInteraction>().AlertAsync(
                    unsupportedWarning == SupportedExtension.Available
                        ? "This version doesn't support this file format. Please upgrade."
                        : "Unsupported source file format", string.Empty, "OK").ContinueWith(alert => LoadFileManagerCommand.Execute(null));
                return;
            }

            var fileInfo = new FileInfo(filePath);
            var localFile = new LocalFile(new LocalFileSystem(), fileInfo);
            // Setting DrawingFile also updates LoadedFileName before the load starts.
            DrawingFile = localFile;
            LoadFile();

            // Stops here for extensions not in RemoteFileTypes, compared in upper case, and for
            // files with a cached conversion whose info is not new. Only remote types that need a
            // fresh conversion go on.
            if (!FileManager.RemoteFileTypes.Contains(localFile.Extension.ToUpperInvariant()) ||
                (File.Exists(localFile.CacheConvertFilePath) && !localFile.IsNewFileInfo())) return;
            var convertFilePath = localFile.CacheConvertFilePath;
            // Deletes a cached conversion that is out of date, before asking about a new one.
            if (convertFilePath != null && File.Exists(localFile.CacheConvertFilePath))
                File.Delete(convertFilePath);

            // With the warning setting off, no prompt is shown and nothing more happens here.
            if (!DrawingController.WebConvertingWarning) return;

            Mvx.Resolve<IUserInteraction>().Confirm(
                "File conversion required." + Environment.NewLine +
                "Convert with cloud server?",
                isOk =>
            {
                if (isOk)
                {
                    // OK only makes sure that the cache folder exists.
                    CommonHelper.CreatePathIfNeeded(localFile.CacheFolderPath);
                }
                else
                {
                    // Cancel leaves the viewer for the file manager, using the same save-and-close
                    // steps as the button.
                    LoadFileManagerCommand.Execute(null);
                }
            }, null, "OK", "Cancel");
        
        }

        /// <summary>
        /// Resumes the task when OK is pressed, skipping only if the error is
        /// ErrorTooManyItemsAreSkipped. Skip and retry actions are offered only when the dialog
        /// view model enables them at the moment the dialog is built.
        /// </summary>
        private void ShowErrorDialog(FilesTaskBase task)
        {
            var viewModel = new FileManagerTaskDialogViewModel(task);
            Mvx.Resolve<IUserInteraction>().ShowCustomDialog(viewModel, task.GetTaskName(),
                DialogTypes.OkCancel,
                () => task.Resume(task.Error == FileManagerError.ErrorTooManyItemsAreSkipped),
                task.Cancel,
                viewModel.SkipAction ? (Action)(() => task.Resume(true)) : null,
                viewModel.RetryAction ? (Action)(() => task.Resume(false)) : null);
        }
    }
}
