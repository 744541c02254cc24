/*
 * Backs a file browser screen: it lists the current directory's items as FileManagerItemModel
 * objects, directories first and then files, each group sorted and filtered by the shared
 * _fsgController query. Navigation, sort, filter and every file task (new folder, paste, rename,
 * delete) end in a rerun of UpdateCurrentItems. The rerun is silent after tasks, sort, filter and
 * resume, and visible after a directory change. Edit mode lets the user check items, and the
 * checked items feed the clipboard and rename/delete commands. IsAnyItemChecked drives whether
 * those toolbar commands can execute. Dialogs and popovers go through the resolved
 * IUserInteraction service.
 */
namespace Velrilin.Design.TurboViewer.Business.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.ViewModels;

    using Velrilin.Design.TurboViewer.Business.Models;
    using Velrilin.Design.TurboViewer.Business.ViewModels.Dialogs;
    using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
    using Velrilin.Design.TurboViewer.Core;
    using Velrilin.Design.TurboViewer.Core.Commands;
    using Velrilin.Design.TurboViewer.Core.MVVM;
    using Velrilin.Design.TurboViewer.Core.SettingsManager;
    using Velrilin.Design.TurboViewer.Core.UserInteraction;
    using Velrilin.Design.TurboViewer.Framework;
    using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
    using Velrilin.Design.TurboViewer.Framework.FileSystem;

using AsyncCommand = Velrilin.Design.TurboViewer.Core.Commands.AsyncCommand;

    public class FileManagerViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Holds the sort and filter query that UpdateCurrentItems applies separately to the
        /// directory list and to the file list.
        /// </summary>
        private readonly FSGViewController<IFileSystemItem> _fsgController =
            new FSGViewController
                <IFileSystemItem>();

        /// <summary>
        /// Paths of items checked in edit mode, saved before a refresh replaces the item models and
        /// used to re-check the new models by path.
        /// </summary>
        private readonly List<string> _checkedItems = new List<string>();

        private readonly AsyncCommand _sortCommand;

        private readonly AsyncCommand _filterCommand;

        private readonly FileManager _fileManager;

        private readonly AsyncCommand _updateAsyncCommand;

        private Command _editCommand;
        private Command _addNewFolderCommand;
        private Command _copyCommand;
        private Command _cutCommand;
        private Command _deleteCommand;
        private Command _pasteCommand;
        private Command _renameCommand;

        private Command _selectAllCommand;
        private Command _itemClickCommand;
        private Command _directoryUpCommand;
        private Command _hidePreviewCommand;
        private Command _itemPageChangedCommand;
        private Command _loadFileCommand;
        private Command _searchCommand;
        private Command _openInCommand;
        private Command _buyCommand;
        private Command _showInfoPopoverCommand;
        private Command _showSetupContactManagerCommand;
        
        private FileManagerItemModel _selectedItem;
        private bool _isEditing;
        private bool _isUpdating;

        /// <summary>
        /// True only while SelectAllItems is checking every item, so PropertyCheckedChangeEvent
        /// skips recomputing IsAnyItemChecked once per item.
        /// </summary>
        private bool _selectAllFlag;

        /// <summary>
        /// True only while ItemClick runs, so the ItemPageChanged that a selection change can
        /// trigger does not overwrite the clicked selection.
        /// </summary>
        private bool _itemClick;

        private bool _isSearching;

        private bool _isHidePreview = true;

        private bool _isBuyAvailable;

        private bool _isAnyItemChecked;

        /// <summary>
        /// Set by the view before a tap reaches ItemClick; when set, a tapped file is opened at
        /// once and the flag is cleared.
        /// </summary>
        private bool _isFileItemDoubleTap;

        private ObservableCollection<FileManagerItemModel> _files = new ObservableCollection<FileManagerItemModel>();
        private ObservableCollection<FileManagerItemModel> _previewFiles = new ObservableCollection<FileManagerItemModel>();
        private Command _itemDoubleClickCommand;
        /// <summary>
        /// Lets the first UpdateCurrentItems skip saving checks and clearing lists, since nothing
        /// has been loaded yet.
        /// </summary>
        private bool _firstload = true;

        #endregion

        #region Constructors and Destructors

        public FileManagerViewModel()
        {
            // Maps each sort label to the item member it sorts on; "Size" maps to the "Length"
            // member.
            _fsgController.RegisterPatterns("Name", NameProperty);
            _fsgController.RegisterPatterns("Size", SizeProperty);
            _fsgController.RegisterPatterns("LastWrite", LastWriteDateProperty);
            // Initial query sorts by name, given in both leading arguments in the same shape
            // UpdateSorting passes from its three parameters.
            _fsgController.SetSortingQuery(NameProperty, NameProperty, true, true);

            // Purchasing is offered when either sticker flag of the edition is on.
            IsBuyAvailable = AppEdition.IsShowStickerPro || AppEdition.IsShowStickerSitePro;
            if (AppEdition.IsWebBannerAllowed)
                Mvx.Resolve<IUserInteraction>().ShowBanner();

            _fileManager = InstanceResolver.Resolve<FileManager>();
            _updateAsyncCommand = new AsyncCommand(UpdateCurrentItems);
            _sortCommand = new AsyncCommand(UpdateSorting);
            _filterCommand = new AsyncCommand(UpdateFilter);
            // After a sort or filter query changes, a silent refresh rebuilds the list under the
            // new query.
            _sortCommand.Executed += OnFilesTaskCompleted;
            _filterCommand.Executed += OnFilesTaskCompleted;
            // Non-silent first load; _firstload makes its first progress callback skip clearing
            // lists that are still empty.
            _updateAsyncCommand.DoExecute(false);

            // One-time contact-manager prompt: the popover appears only when the repository holds
            // no contacts, and the setting is cleared either way so the check never repeats.
            if (Mvx.Resolve<ISettingsManager>().ShowSetupContactManager)
            {
                var tsContactRepository = InstanceResolver.Resolve<TsContactRepository>();

                if (tsContactRepository.ContactsCount() < 1)
                    Mvx.Resolve<IUserInteraction>()
                        .ShowPopover(new CMRequestAccessViewModel(), PopoverTypes.NavListRightPanel);

                Mvx.Resolve<ISettingsManager>().ShowSetupContactManager = false;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Names of item members handed to _fsgController as sort keys, not display text.
        /// </summary>
        public string NameProperty
        {
            get
            {
                return "Name";
            }
        }

        public string SizeProperty
        {
            get
            {
                return "Length";
            }
        }

        public string LastWriteDateProperty
        {
            get
            {
                return "LastWriteTime";
            }
        }

        public string CurrentFile
        {
            get
            {
                // Empty when nothing is selected or the selection is a directory.
                return SelectedItem != null && !SelectedItem.IsDirectory ? SelectedItem.FileSystemItem.Name : string.Empty;
            }
        }

        public IFileSystemItem[] CheckedItems
        {
            get
            {
                // Rebuilt from Files on every read, so each access scans the whole list and
                // returns a new array.
                return Files.Where(item => item.Checked).Select(item => item.FileSystemItem).ToArray();
            }
        }

        public string CurrentDirectory
        {
            get
            {
                IDirectory currentDirectory = _fileManager.CurrentDirectory;
                return currentDirectory != null ? currentDirectory.Path : string.Empty;
            }
        }

        /// <summary>
        /// Write-only: each assigned text reruns the filter command; UpdateFilter cancels the
        /// command instead of filtering when the text is null.
        /// </summary>
        public string SearchText
        {
            set
            {
                _filterCommand.DoExecute(value);
            }
        }

        public int CurrentPreview
        {
            get
            {
                // IndexOf yields -1 when nothing is selected or the selection is a directory,
                // because PreviewFiles holds only file models.
                return PreviewFiles.IndexOf(SelectedItem);
            }
        }

        public int CountPreviewFiles
        {
            get
            {
                return PreviewFiles.Count;
            }
        }

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                if (_isEditing == value)
                    return;

                _isEditing = value;
                RaisePropertyChanged(() => IsEditing);
                // Entering or leaving edit mode clears the checked state flag, which also
                // refreshes the toolbar commands' can-execute state.
                IsAnyItemChecked = false;
            }
        }

        public bool IsSearching
        {
            get
            {
                return _isSearching;
            }
            set
            {
                if (_isSearching == value)
                    return;

                _isSearching = value;
                RaisePropertyChanged(() => IsSearching);
            }
        }

        public bool IsUpdating
        {
            get
            {
                return _isUpdating;
            }
            set
            {
                if (_isUpdating == value)
                    return;

                _isUpdating = value;
                RaisePropertyChanged(() => IsUpdating);
            }
        }

        public bool IsHidePreview
        {
            get
            {
                return _isHidePreview;
            }
            set
            {
                if (_isHidePreview == value)
                    return;

                _isHidePreview = value;
                RaisePropertyChanged(() => IsHidePreview);
            }
        }

        public FileManagerItemModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            // No equality guard: reassigning the same model runs the branches again, so
            // reassigning a directory navigates into it again.
            set
            {
                // Only one model carries Selected at a time; the previous one is cleared before
                // the swap.
                if (_selectedItem != null)
                {
                    if (_selectedItem.Selected)
                        _selectedItem.Selected = false;
                }
                
                _selectedItem = value;

                // Expects LoadFileCommand to have been read once so _loadFileCommand exists; a
                // null selection returns early without raising CurrentFile.
                if (_selectedItem == null)
                {
                    _loadFileCommand.CanExecute = false;
                    return;
                }

                // Selecting a directory navigates into it, stays _selectedItem, and neither marks
                // it Selected nor enables loading.
                if (_selectedItem.IsDirectory)
                {
                    ChangeDirectory(_selectedItem.FileSystemItem as IDirectory);
                }
                else
                {
                    _selectedItem.Selected = true;
                    _loadFileCommand.CanExecute = true;
                    RaisePropertyChanged(() => CurrentPreview);
                }

                RaisePropertyChanged(() => CurrentFile);
            }
        }

        /// <summary>
        /// UpdateCurrentItems replaces the whole collection on each non-first refresh; the guard
        /// compares references only.
        /// </summary>
        public ObservableCollection<FileManagerItemModel> Files
        {
            get
            {
                return _files;
            }
            set
            {
                if (_files == value)
                    return;

                _files = value;
                RaisePropertyChanged(() => Files);
            }
        }

        /// <summary>
        /// CountPreviewFiles is derived from this collection, so both notifications are raised
        /// together.
        /// </summary>
        public ObservableCollection<FileManagerItemModel> PreviewFiles
        {
            get
            {
                return _previewFiles;
            }
            set
            {
                if (_previewFiles == value)
                    return;

                _previewFiles = value;
                RaisePropertyChanged(() => PreviewFiles);
                RaisePropertyChanged(() => CountPreviewFiles);
            }
        }

        /// <summary>
        /// Set by the view; receives an index into Files to scroll or page to. ItemPageChanged and
        /// a non-silent refresh call it without a null check, so it must be set first.
        /// </summary>
        public Action<int> SetSelectedItemAction { get; set; }

        /// <summary>
        /// Command getters create their command on first read and reuse it afterward; the private
        /// fields stay null until then.
        /// </summary>
        public ICommand AddNewFolderCommand
        {
            get
            {
                return _addNewFolderCommand ??
                    (_addNewFolderCommand = new Command(AddNewFolder));
            }
        }

        /// <summary>
        /// Copy, cut, rename and delete are enabled only while IsAnyItemChecked is true.
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return _copyCommand ??
                    (_copyCommand =
                        new Command(CopyItems, OnChangeToolbarCommandsCanExecute));
            }
        }

        public ICommand CutCommand
        {
            get
            {
                return _cutCommand ??
                    (_cutCommand =
                        new Command(CutItems, OnChangeToolbarCommandsCanExecute));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ??
                    (_deleteCommand =
                        new Command(
                            DeleteItems,
                            OnChangeToolbarCommandsCanExecute));
            }
        }

        /// <summary>
        /// Paste is enabled by the clipboard count, not by the checked state.
        /// </summary>
        public ICommand PasteCommand
        {
            get
            {
                return _pasteCommand ??
                    (_pasteCommand =
                        new Command(PasteItems, OnChangePasteCommandCanExecute));
            }
        }

        public ICommand RenameCommand
        {
            get
            {
                return _renameCommand ??
                    (_renameCommand = new Command(RenameItems, OnChangeToolbarCommandsCanExecute));
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand ??
                    (_selectAllCommand = new Command(SelectAllItems));
            }
        }

        public ICommand ItemClickCommand
        {
            get
            {
                return _itemClickCommand ??
                    (_itemClickCommand = new Command(ItemClick));
            }
        }

        public ICommand ItemPageChangedCommand
        {
            get
            {
                return _itemPageChangedCommand ??
                    (_itemPageChangedCommand = new Command(ItemPageChanged));
            }
        }

        public ICommand EditFilesCommand
        {
            get
            {
                return _editCommand ??
                    (_editCommand = new Command(EditFiles));
            }
        }

        public ICommand UpDirectoryCommand
        {
            get
            {
                return _directoryUpCommand ??
                    (_directoryUpCommand = new Command(UpDirectory));
            }
        }

        public ICommand HidePreviewCommand
        {
            get
            {
                return _hidePreviewCommand ??
                    (_hidePreviewCommand = new Command(HidePreview));
            }
        }

        public ICommand LoadFileCommand
        {
            get
            {
                return _loadFileCommand ??
                    (_loadFileCommand =
                        new Command(LoadFile));
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ??
                    (_searchCommand = new Command(objects => IsSearching = !IsSearching));
            }
        }

        public ICommand OpenInCommand
        {
            get
            {
                return _openInCommand ??
                    (_openInCommand = new Command(OpenIn));
            }
        }

        public ICommand BuyCommand
        {
            get { return _buyCommand ?? (_buyCommand = new Command(Buy)); }
        }

        public bool IsBuyAvailable
        {
            get { return _isBuyAvailable; }
            set
            {
                if (_isBuyAvailable == value)
                    return;

                _isBuyAvailable = value;
                RaisePropertyChanged(() => IsBuyAvailable);
            }
        }

        public ICommand ShowInfoPopoverCommand
        {
            get
            {
                return _showInfoPopoverCommand ??
                    (_showInfoPopoverCommand =
                        new Command(
                            obj =>
                            Mvx.Resolve<IUserInteraction>()
                                .ShowPopover(
                                    new InfoViewModel(),
                                    PopoverTypes.Info)));
            }
        }

        public ICommand ShowSetupContactManagerCommand
        {
            get
            {
                return _showSetupContactManagerCommand ??
                    (_showSetupContactManagerCommand =
                        new Command(
                            obj =>
                            Mvx.Resolve<IUserInteraction>()
                                .ShowPopover(
                                    new CMRequestAccessViewModel(),
                                    PopoverTypes.NavListRightPanel)));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// newDirectory must be non-null since its Parent is read; Up is disabled at a root (Parent
        /// null), and the refresh is non-silent so the list clears and IsUpdating shows.
        /// </summary>
        public void ChangeDirectory(IDirectory newDirectory)
        {
            _directoryUpCommand.CanExecute = newDirectory.Parent != null;
            _fileManager.CurrentDirectory = newDirectory;
            RaisePropertyChanged(() => CurrentDirectory);
            _updateAsyncCommand.DoExecute(false);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Setter re-evaluates all five toolbar commands, so their fields must already exist; a
        /// redundant set is ignored.
        /// </summary>
        private bool IsAnyItemChecked
        {
            get
            {
                return _isAnyItemChecked;
            }
            set
            {
                if (_isAnyItemChecked == value)
                    return;

                _isAnyItemChecked = value;
                _cutCommand.NotifyCanExecuteChanged();
                _copyCommand.NotifyCanExecuteChanged();
                _renameCommand.NotifyCanExecuteChanged();
                _deleteCommand.NotifyCanExecuteChanged();
                _pasteCommand.NotifyCanExecuteChanged();
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Called by the view ahead of ItemClick when the tap is a double tap.
        /// </summary>
        public void RaiseFileItemDoubleTapFlag()
        {
            _isFileItemDoubleTap = true;
        }

        public void DoubleTapCommandExecute()
        {
            // LoadFile(null) opens SelectedItem's path, so a file must be selected; the flag is
            // reset afterward.
            LoadFile(null);
            _isFileItemDoubleTap = false;
        }

        #endregion

        /// <summary>
        /// Silent refresh on return to the screen keeps the current list visible while it updates.
        /// </summary>
        public override void OnResume()
        {
            _updateAsyncCommand.DoExecute(true);
        }

        #region Private methods
        
        /// <summary>
        /// Each exit path clears _itemClick; an empty parameter array selects nothing.
        /// </summary>
        private void ItemClick(object[] parameters)
        {
            _itemClick = true;

            if (!parameters.Any())
            {
                _itemClick = false;
                return;
            }

            // Assignment goes through the SelectedItem setter, so a clicked directory has already
            // navigated by the next check.
            SelectedItem = parameters[0] as FileManagerItemModel;

            if (SelectedItem == null || SelectedItem.IsDirectory)
            {
                _itemClick = false;
                return;
            }

            if (_isFileItemDoubleTap)
            {
                DoubleTapCommandExecute();
            }

            _itemClick = false;
        }

        private void ItemPageChanged(object[] parameters)
        {
            // Ignored while ItemClick is setting the selection itself.
            if (_itemClick)
                return;

            // Each parameter passes through the SelectedItem setter, so the last one wins and
            // every directory among them triggers navigation.
            foreach (var par in parameters)
            {
                SelectedItem = par as FileManagerItemModel;
            }

            // IndexOf gives -1 when the selection is null or not in Files.
            SetSelectedItemAction(Files.IndexOf(SelectedItem));
        }

        /// <summary>
        /// Relies on the Up command being disabled at a root, since ChangeDirectory reads Parent of
        /// the directory it receives.
        /// </summary>
        private void UpDirectory(object[] parameters)
        {
            IDirectory currentDirectory = _fileManager.CurrentDirectory;
            if (currentDirectory != null)
            {
                ChangeDirectory(currentDirectory.Parent);
            }
        }

        private void HidePreview(object[] parameters)
        {
            IsHidePreview = !IsHidePreview;
        }

        /// <summary>
        /// The IsEditing setter already resets IsAnyItemChecked; unchecking items here also fires
        /// PropertyCheckedChangeEvent, which recomputes the flag from Files.
        /// </summary>
        private void EditFiles(object[] parameters)
        {
            IsEditing = !IsEditing;
            foreach (FileManagerItemModel item in Files)
            {
                if (item.Checked)
                    item.Checked = false;

                item.ReadyForEdit = IsEditing;
            }
        }

        /// <summary>
        /// Any open popover is closed before navigating to the viewer.
        /// </summary>
        private void LoadFile(object[] parameters)
        {
            ClosePopover(null);

            // Without a path argument the viewer opens SelectedItem's path, so a selection must
            // exist; otherwise the first parameter is turned into the path string.
            if (parameters == null || parameters[0] == null)
            {
                ShowViewModel<DocumentViewerViewModel>(
                    new DocumentViewerViewModel.Parameters(
                        SelectedItem.FileSystemItem.Path));
            }
            else
            {
                ShowViewModel<DocumentViewerViewModel>(
                    new DocumentViewerViewModel.Parameters(
                        parameters[0].ToString()));
            }
        }

        private void OpenIn(object[] parameters)
        {
            // A tap with no selection does nothing.
            if (SelectedItem == null)
            {
                return;
            }
            Mvx.Resolve<IUserInteraction>().OpenInAction(SelectedItem.FileSystemItem.Path);
        }

        private void Buy(object[] parameters)
        {
            ShowViewModel<iap_listViewModel>();
        }

        /// <summary>
        /// Two chained tasks: create "New Folder", then, only if creation was not cancelled and
        /// returned a directory, run a rename task on it. Handlers are attached before each Run so
        /// events raised during the run are handled.
        /// </summary>
        private void AddNewFolder(object[] parameters)
        {
            var folderTask = _fileManager.CreateFolder("New Folder");

            folderTask.ErrorOccurred += (sender, args) => ShowErrorDialog(folderTask);
            folderTask.Completed += (sender, args) =>
                {
                    // The create step does not refresh the list by itself; the refresh comes when
                    // the rename task completes.
                    if (folderTask.IsCancelled || folderTask.CreatedDirectory == null)
                        return;

                    var renameFilesTask = _fileManager.RenameNewFolder(folderTask.CreatedDirectory);

                    renameFilesTask.ErrorOccurred += (o, eventArgs) => ShowErrorDialog(renameFilesTask);

                    // A suspended rename asks for a name: OK resumes with the dialog's NewName,
                    // Cancel cancels the task.
                    renameFilesTask.Suspended += (o, eventArgs) =>
                    {
                        var dialogViewModel = new FileManagerTaskDialogViewModel(renameFilesTask);
                        Mvx.Resolve<IUserInteraction>()
                            .ShowCustomDialog(
                                dialogViewModel,
                                renameFilesTask.GetTaskName(),
                                DialogTypes.OkCancel,
                                () => renameFilesTask.Resume(dialogViewModel.NewName),
                                renameFilesTask.Cancel);
                    };

                    renameFilesTask.Completed += OnFilesTaskCompleted;
                    renameFilesTask.Run();
                };
            folderTask.Run();
        }

        private void CopyItems(object[] parameters)
        {
            // CheckedItems is rebuilt on each read, so the Any check scans Files again; paste is
            // re-evaluated only when something was actually put on the clipboard.
            _fileManager.Copy(CheckedItems);

            if (CheckedItems.Any())
                _pasteCommand.NotifyCanExecuteChanged();
        }

        private void CutItems(object[] parameters)
        {
            _fileManager.Cut(CheckedItems);

            if (CheckedItems.Any())
                _pasteCommand.NotifyCanExecuteChanged();
        }

        private void DeleteItems(object[] parameters)
        {
            // The delete task is not started here: the dialog's OK action runs it and its Cancel
            // action cancels it.
            var deleteTask = _fileManager.Delete(CheckedItems);
            var dialogViewModel = new FileManagerTaskDialogViewModel(deleteTask);
            Mvx.Resolve<IUserInteraction>()
                .ShowCustomDialog(
                    dialogViewModel,
                    deleteTask.GetTaskName(),
                    DialogTypes.OkCancel,
                    deleteTask.Run,
                    deleteTask.Cancel);

            deleteTask.ErrorOccurred += (s, e) => ShowErrorDialog(deleteTask);
            deleteTask.Completed += OnFilesTaskCompleted;
        }

        /// <summary>
        /// Paste suspends on a conflict: OK resumes with true and the third action with false, each
        /// passing the dialog's checkbox value read when the button is pressed.
        /// </summary>
        private void PasteItems(object[] parameters)
        {
            var pasteFilesTask = _fileManager.PasteClipboardItems();
            pasteFilesTask.Suspended += (s, a) =>
            {
                var viewModel = new FileManagerTaskDialogViewModel(pasteFilesTask);
                Mvx.Resolve<IUserInteraction>()
                    .ShowCustomDialog(
                        viewModel,
                        pasteFilesTask.GetTaskName(),
                        DialogTypes.OkCancel,
                        () => pasteFilesTask.Resume(true, viewModel.CheckboxChecked),
                        pasteFilesTask.Cancel,
                        () => pasteFilesTask.Resume(false, viewModel.CheckboxChecked), null);
            };

            // Same task reference, captured by the error handler.
            var localPasteTask = pasteFilesTask;

            pasteFilesTask.ErrorOccurred += (s, a) => ShowErrorDialog(localPasteTask);
            pasteFilesTask.Completed += OnFilesTaskCompleted;
            pasteFilesTask.Run();
        }

        /// <summary>
        /// A suspended rename offers three exits: OK resumes with the name typed in the dialog,
        /// Cancel cancels, and the extra action resumes with true.
        /// </summary>
        private void RenameItems(object[] parameters)
        {
            var renameFilesTask = _fileManager.Rename(CheckedItems);
            renameFilesTask.ErrorOccurred += (sender, args) => ShowErrorDialog(renameFilesTask);

            var localTask = renameFilesTask;

            renameFilesTask.Suspended += (sender, args) =>
            {
                var viewModel = new FileManagerTaskDialogViewModel(localTask);
                Action confirmAction = () => { localTask.Resume(true); };
                Mvx.Resolve<IUserInteraction>()
                    .ShowCustomDialog(
                        viewModel,
                        localTask.GetTaskName(),
                        DialogTypes.OkCancel,
                        () => localTask.Resume(viewModel.FileSystemItemName),
                        localTask.Cancel,
                        confirmAction,
                        null);
            };

            renameFilesTask.Completed += OnFilesTaskCompleted;
            renameFilesTask.Run();
        }

        /// <summary>
        /// Checking N items would otherwise scan Files N times in PropertyCheckedChangeEvent; the
        /// flag suppresses that, and the result is set once afterward.
        /// </summary>
        private void SelectAllItems(object[] parameters)
        {
            _selectAllFlag = true;
            foreach (var item in Files)
            {
                item.Checked = true;
            }
            _selectAllFlag = false;

            // Set to true even when Files is empty.
            IsAnyItemChecked = true;
        }

        /// <summary>
        /// parameters[0] must be a bool: true keeps the current list on screen while rebuilding,
        /// false clears it and shows IsUpdating. Steps that touch bound state go through
        /// ReportProgress callbacks before and after the list is built.
        /// </summary>
        private void UpdateCurrentItems(object[] parameters)
        {
            var isSilent = (bool)parameters[0];

            _updateAsyncCommand.ReportProgress(() =>
            {
                if (!isSilent)
                {
                    IsUpdating = true;
                }

                // The very first run has no old models to save from or clear.
                if (_firstload)
                {
                    _firstload = false;
                    return;
                }

                // Old models lose their handler so they stop updating IsAnyItemChecked; checked
                // paths are kept only in edit mode, since checks are discarded otherwise.
                _checkedItems.Clear();
                IsAnyItemChecked = false;
                foreach (var item in Files)
                {
                    item.PropertyChanged -= PropertyCheckedChangeEvent;

                    if (!IsEditing || !item.Checked)
                        continue;

                    _checkedItems.Add(item.FileSystemItem.Path);
                }

                // Silent runs keep the old lists visible until the new ones are swapped in.
                if (isSilent)
                    return;

                Files.Clear();
                PreviewFiles.Clear();
            });

            // Reloads the current directory before its items are read.
            _fileManager.Refresh();

            var observablefiles = new ObservableCollection<FileManagerItemModel>();
            var observablepreviewfiles = new ObservableCollection<FileManagerItemModel>();

            // Directories and files are sorted and filtered separately so all directories come
            // before all files.
            var dirfilteredcol = new List<IFileSystemItem>();
            var filefilteredcol = new List<IFileSystemItem>();
            foreach (var item in _fileManager.CurrentFolderItems)
            {
                if (item is IDirectory)
                {
                    dirfilteredcol.Add(item);
                }
                else
                {
                    filefilteredcol.Add(item);
                }
            }

            var sortedfilesdir = _fsgController.GetFilteredAndSortedCollection(dirfilteredcol);
            var sortedfiles = _fsgController.GetFilteredAndSortedCollection(filefilteredcol);

            // After the directory loop, index is the position of the first file in Files; for
            // example 3 directories and 2 files give index 3.
            var index = 0;

            if (sortedfilesdir != null)
                foreach (var item in sortedfilesdir)
                {
                    var model = new FileManagerItemModel(item);
                    observablefiles.Add(model);
                    ++index;
                }

            var firstSelectedItem = default(FileManagerItemModel);

            // With no files index falls back to 0; for example 3 directories and 0 files give
            // index 0, the top of the list.
            if (filefilteredcol.Count == 0)
                index = 0;

            if (sortedfiles != null)
                foreach (var item in sortedfiles)
                {
                    var model = new FileManagerItemModel(item);
                    // The first file after sorting is the default selection when the old one
                    // cannot be found.
                    if (firstSelectedItem == null)
                        firstSelectedItem = model;
                    observablefiles.Add(model);
                    observablepreviewfiles.Add(model);
                }

            _updateAsyncCommand.ReportProgress(
                () =>
                {
                    // Handlers are attached after Files is swapped, so restoring Checked below
                    // fires PropertyCheckedChangeEvent, which recomputes IsAnyItemChecked against
                    // the new list.
                    Files = observablefiles;
                    PreviewFiles = observablepreviewfiles;

                    foreach (FileManagerItemModel item in observablefiles)
                    {
                        item.PropertyChanged += PropertyCheckedChangeEvent;
                        item.ReadyForEdit = IsEditing;

                        if (!IsEditing)
                            continue;

                        // Restores checks by path because every model is new.
                        item.Checked = _checkedItems.Contains(item.FileSystemItem.Path);
                    }

                    // The old selection is matched by FileSystemItem equality; if it is gone, the
                    // first file, or null when there are no files, is selected, and index moves to
                    // the restored model's position.
                    if (SelectedItem != null)
                    {
                        var selectedItem =
                            Files.FirstOrDefault(
                                item =>
                                item.FileSystemItem.Equals(SelectedItem.FileSystemItem));
                        if (selectedItem != null)
                        {
                            SelectedItem = selectedItem;
                            index = Files.IndexOf(selectedItem);
                        }
                        else
                            SelectedItem = firstSelectedItem;
                    }
                    else
                    {
                        SelectedItem = firstSelectedItem;
                    }

                    // Silent runs neither report the index nor touch IsUpdating, which only a
                    // non-silent run set to true.
                    if (isSilent)
                        return;

                    SetSelectedItemAction(index);
                    IsUpdating = false;
                });
        }

        /// <summary>
        /// Shared completion handler for file tasks and for the sort and filter commands; it always
        /// refreshes silently.
        /// </summary>
        private void OnFilesTaskCompleted(object sender, EventArgs e)
        {
            _updateAsyncCommand.DoExecute(true);
        }

        private void PropertyCheckedChangeEvent(object sender, PropertyChangedEventArgs e)
        {
            if (_selectAllFlag)
            {
                return;
            }

            // Only Checked changes matter; the flag is recomputed from the whole list rather than
            // toggled, so unchecking one of two checked items leaves it true.
            if (e.PropertyName == "Checked")
                IsAnyItemChecked = Files.Any(item => item.Checked);
        }

        private bool OnChangeToolbarCommandsCanExecute(object obj)
        {
            return IsAnyItemChecked;
        }

        private bool OnChangePasteCommandCanExecute(object obj)
        {
            return _fileManager.ClipboardItems.Count > 0;
        }

        /// <summary>
        /// OK resumes with true only for a DirectoryIsNotEmpty error and with false for any other
        /// error. Skip (resume true) and Retry (resume false) are offered only when the dialog
        /// model flags them, and the flags are read once when the dialog is built.
        /// </summary>
        private void ShowErrorDialog(FilesTaskBase task)
        {
            var dialogViewModel = new FileManagerTaskDialogViewModel(task);
            Mvx.Resolve<IUserInteraction>()
                .ShowCustomDialog(
                    dialogViewModel,
                    task.GetTaskName(),
                    DialogTypes.OkCancel,
                    () => task.Resume(task.Error == FileManagerError.DirectoryIsNotEmpty),
                    task.Cancel,
                    dialogViewModel.SkipAction ? new Action(() => task.Resume(true)) : null,
                    dialogViewModel.RetryAction ? new Action(() => task.Resume(false)) : null);
        }

        /// <summary>
        /// Expects three values: two sort keys as strings and a bool; a null array changes nothing.
        /// The Executed handler then refreshes the list.
        /// </summary>
        private void UpdateSorting(params object[] properties)
        {
            if (properties == null)
            {
                return;
            }

            Thread.Sleep(100);

            _fsgController.SetSortingQuery(
                properties[0].ToString(),
                properties[1].ToString(),
                (bool)properties[2],
                true);
        }

        private void UpdateFilter(params object[] properties)
        {
            // A null array or null text cancels the filter command instead of setting a query.
            if (properties == null || properties[0] == null)
            {
                _filterCommand.CancelCommand.DoExecute();
                return;
            }

            // A rejected query also cancels the command.
            if (!_fsgController.SetFilterQuery(properties[0].ToString()))
                _filterCommand.CancelCommand.DoExecute();
        }

        #endregion
    }
}
