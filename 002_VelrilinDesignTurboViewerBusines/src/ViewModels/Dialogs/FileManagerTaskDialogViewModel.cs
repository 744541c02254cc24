/*
 * Builds the text and layout flags for the dialog shown when a file-manager task fails, pauses on
 * a conflict or needs confirmation. The constructor reads the task's type, Error and IsSuspended
 * state to pick FirstMessage and sometimes SecondMessage. Where needed, it wraps the current and
 * conflicting items in FileManagerItemModel to show them side by side, and sets RetryAction,
 * SkipAction and IsCheckBoxVisible. A delete task always ends with a confirmation message that
 * replaces any message chosen earlier, and '{0}'/'{1}' placeholders are filled with the two item
 * names when both models exist. NewName and CheckboxChecked take user input; everything else is
 * read-only for binding.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Business.Models;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Dialogs
{
    public class FileManagerTaskDialogViewModel : DialogViewModel
    {
        #region Fields

        /// <summary>
        /// The task being reported; IsEditTextVisible and FileSystemItemName also read it later.
        /// </summary>
        private readonly FilesTaskBase _task;

        /// <summary>
        /// Set only in branches that show items side by side. The CurrentItem and ConflictedItem
        /// properties use these without null checks, so bindings to them need IsCurrentItem or
        /// IsConflictedItem to be true.
        /// </summary>
        private readonly FileManagerItemModel _currentItemModel;
        private readonly FileManagerItemModel _conflictedItemModel;

        private string _newName;
        private bool _checked;

        /// <summary>
        /// Both start empty so IsSecondMessage and the final formatting check can compare against
        /// string.Empty.
        /// </summary>
        private readonly string _firstMessage = string.Empty;
        private readonly string _secondMessage = string.Empty;

        #endregion

        #region Constructors

        public FileManagerTaskDialogViewModel([NotNull] FilesTaskBase task)
        {
            _task = task;

            var deleteTask = task is DeleteFilesTask;
            var copyTask = task is CopyFilesTask;
            var moveTask = task is MoveFilesTask;
            var pasteTask = task is PasteFilesTask;
            var renameTask = task is RenameFilesTask;
            var saveAsTask = task is SaveAsFilesTask;
            // Folder or file wording is chosen from the current item's type.
            var directoryTask = task.CurrentItem is IDirectory;
            // Only save-as and rename tasks report a count; every other task gets 0, so the
            // multi-item Retry and Skip options never appear for them.
            var itemCount = saveAsTask ? ((SaveAsFilesTask)task).ItemCount : renameTask ? ((RenameFilesTask)task).ItemCount : 0;
            
            if (task.Error != null)
            {
                // Error kinds not listed here leave FirstMessage empty unless the delete branch
                // below sets it.
                switch (task.Error)
                {
                    case FileManagerError.UnexpectedError:
                        if (deleteTask)
                        {
                            _firstMessage = directoryTask ? "An error occurred while deleting directory." : "An error occurred while deleting file.";
                        }
                        else if (moveTask)
                        {
                            _firstMessage = directoryTask ? "An error occurred while moving directory." : "An error occurred while moving file.";
                        }
                        else if (copyTask)
                        {
                            _firstMessage = directoryTask ? "An error occurred while copying directory." : "An error occurred while copying file.";
                        }
                        else if (saveAsTask || renameTask)
                        {
                            _firstMessage = directoryTask ? "An error occurred while renaming directory." : "An error occurred while renaming file.";
                        }
                        break;

                    case FileManagerError.UnauthorizedAccess:
                        // For move and copy, both item models are created, so the final format
                        // puts the current item's name in {0} and the conflicting item's name in
                        // {1}.
                        if (task is CreateFolderTask)
                        {
                            _firstMessage = "Cannot create new folder here. '{0}' folder is read-only.";
                        }
                        else if (deleteTask)
                        {
                            _firstMessage = directoryTask ? "Cannot delete read-only folder '{0}'." : "Cannot delete read-only file '{0}'.";
                        }
                        else if (moveTask)
                        {
                            _firstMessage = directoryTask ? "Cannot move folder '{0}' here. '{1}' folder is read-only." : "Cannot move file '{0}' here. '{1}' folder is read-only.";

                            _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                            _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);
                        }
                        else if (copyTask)
                        {
                            _firstMessage = directoryTask ? "Cannot copy folder '{0}' here. '{1}' folder is read-only." : "Cannot copy file '{0}' here. '{1}' folder is read-only.";

                            _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                            _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);
                        }
                        else if (saveAsTask || renameTask)
                        {
                            _firstMessage = directoryTask ? "Cannot rename read-only folder '{0}'." : "Cannot rename read-only file '{0}'.";
                        }
                        break;

                    case FileManagerError.ItemNotFound:
                        _firstMessage = "Could not find this item. It was either moved or deleted.";
                        break;

                    case FileManagerError.InvalidName:
                        _firstMessage = directoryTask ? "The specified folder name is invalid." : "The specified file name is invalid.";

                        // Retry is offered only when a save-as or rename covers more than one
                        // item.
                        if (itemCount > 1)
                        {
                            RetryAction = true;
                        }
                        break;

                    case FileManagerError.DuplicateName:
                        _firstMessage = directoryTask ? "There is already a folder with the same name in this location.": "There is already a file with the same name in this location.";

                        // Both items are wrapped so the dialog can show the existing item next to
                        // the one being written.
                        _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                        _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);

                        // For a multi-item save-as or rename, the user can skip this item and tick
                        // the checkbox, whose state is held in CheckboxChecked.
                        if (itemCount > 1)
                        {
                            SkipAction = true;
                            IsCheckBoxVisible = true;
                        }
                        break;

                    case FileManagerError.DestinationFolderIsASubfolderOfTheSourceFolder:
                        _firstMessage = "The destination folder is a subfolder of the source folder.";

                        _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                        _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);

                        IsCheckBoxVisible = true;
                        break;

                    case FileManagerError.TheCutPasteSourceIsTheSameAsDestination:
                        _firstMessage = directoryTask ? "The destination folder is the same as the source folder." : "The source and destination file names are the same.";

                        _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                        _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);
                        IsCheckBoxVisible = true;
                        break;
                }
            }
            else if (task.IsSuspended)
            {
                // A suspended paste asks whether to replace or merge. It is the only case that
                // sets SecondMessage, which makes IsSecondMessage true.
                if (pasteTask)
                {
                    _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                    _conflictedItemModel = new FileManagerItemModel(task.ConflictingItem);
                    _firstMessage = directoryTask ? "Do you still want to merge this folder" : "Do you want to replace this file";
                    _secondMessage = "with this one?";

                    IsCheckBoxVisible = true;
                    SkipAction = true;
                }
                else if (renameTask)
                {
                    _currentItemModel = new FileManagerItemModel(task.CurrentItem);
                    var file = task.CurrentItem as IFile;
                    // The editable name leaves out a file's extension: "report.pdf" gives NewName
                    // "report", and FileSystemItemName adds the extension back. A directory keeps
                    // its full name.
                    NewName = file != null ? Path.GetFileNameWithoutExtension(CurrentItemName) : CurrentItemName;
                }
            }

            // Runs after the error and suspension handling, so for delete tasks this confirmation
            // replaces any message set above.
            if (deleteTask)
            {
                var deleteFilesTask = task as DeleteFilesTask;
                var deletedItems = deleteFilesTask.DeletedItems;

                // For three items, this reads "Are you sure you want to delete these 3 items?".
                // For one item, the wording depends on whether that item is a directory (the task
                // has no current item before it runs).
                _firstMessage = deletedItems.Count > 1 ? string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete these {0} items?", deletedItems.Count) :
                                                         deletedItems.Exists(item => item is IDirectory) ? "Are you sure you want to delete this folder?" : "Are you sure you want to delete this file?";
               
               var items = new StringBuilder(_firstMessage);

                // Up to five names are listed, one per line under the question; with six or more
                // only the count is shown. With no items, Exists is false and the single-file
                // wording is used.
                if (deletedItems.Count <= 5)
                {
                    items.AppendLine();
                    foreach (var item in deletedItems)
                    {
                        items.AppendLine(item.Name);
                    }
                }

               _firstMessage = items.ToString();
            }

            // Placeholders are filled only when both item models exist.
            if (_firstMessage != string.Empty && _currentItemModel != null && _conflictedItemModel != null)
            {
                // {0} gets the current item's name and {1} the conflicting item's. String.Format
                // ignores extra arguments, so messages with fewer placeholders come out correctly.
                _firstMessage = IsConflictedItem ?
                                string.Format(CultureInfo.InvariantCulture, _firstMessage, _currentItemModel.FileSystemItem.Name, _conflictedItemModel.FileSystemItem.Name) :
                                string.Format(CultureInfo.InvariantCulture, _firstMessage, _currentItemModel.FileSystemItem.Name);
            }
        }

        #endregion

        #region Properties

        public bool IsCurrentItem
        {
            get { return _currentItemModel != null; }
        }

        public bool IsConflictedItem
        {
            get { return _conflictedItemModel != null; }
        }

        public string FirstMessage
        {
            get { return _firstMessage; }
        }

        public string SecondMessage
        {
            get { return _secondMessage; }
        }

        public bool IsSecondMessage
        {
            // True only for a suspended paste, the one case that sets SecondMessage.
            get { return _secondMessage != string.Empty; }
        }

        public bool IsCheckBoxVisible
        {
            get;
            private set;
        }

        public bool IsEditTextVisible
        {
            // The name editor appears only for a rename task that has no error.
            get { return _task is RenameFilesTask && _task.Error == null; }
        }

        public string NewName
        {
            get { return _newName; }
            set
            {
                if (_newName == value)
                {
                    return;
                }

                _newName = value;
                this.RaisePropertyChanged(() => NewName);
            }
        }

        public string FileSystemItemName
        {
            get
            {
                // Rebuilds the full name from the edited base: NewName plus the original file's
                // Extension for a file, NewName alone for a directory.
                var taskFileItem = _task.CurrentItem as IFile;

                return taskFileItem != null ? NewName + taskFileItem.Extension : NewName;
            }
        }

        public bool CheckboxChecked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                this.RaisePropertyChanged(() => CheckboxChecked);
            }
        }

        #endregion

        #region CurrentItem

        public string CurrentItemDate
        {
            get { return _currentItemModel.Date; }
        }

        public string CurrentItemName
        {
            get { return _currentItemModel.FileSystemItem.Name; }
        }

        public long CurrentItemSize
        {
            get { return _currentItemModel.FileSystemItem.Length; }
        }

        public string CurrentItemThumbnail
        {
            get { return _currentItemModel.Thumbnail; }
        }

        public bool CurrentItemIsDirectory
        {
            get { return _currentItemModel.IsDirectory; }
        }

        #endregion

        #region ConflictedItem

        public string ConflictedItemDate
        {
            get { return _conflictedItemModel.Date; }
        }

        public string ConflictedItemName
        {
            get { return _conflictedItemModel.FileSystemItem.Name; }
        }

        public long ConflictedItemSize
        {
            get { return _conflictedItemModel.FileSystemItem.Length; }
        }

        public string ConflictedItemThumbnail
        {
            get { return _conflictedItemModel.Thumbnail; }
        }

        public bool ConflictedItemIsDirectory
        {
            get { return _conflictedItemModel.IsDirectory; }
        }

        #endregion
    }
}
