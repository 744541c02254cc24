/*
 * Renaming runs as a resumable loop over a snapshot of the items. Initialize places an enumerator
 * on the first item, and ProcessFiles suspends whenever no name is pending. Resume(string) stores
 * the name before calling the base Resume, so the loop re-enters on the same item. A name is used
 * by one item only, so each item asks anew. After an error the loop stops with the enumerator
 * still on the failed item, which is why Resume(false) asks for that item again while Resume(true)
 * moves past it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    /// <summary>
    /// Renames items one by one: before each item the task suspends to ask for its new name, which
    /// the caller gives with Resume(string). Resume(true) skips the item; after an error
    /// Resume(false) asks for the name again.
    /// </summary>
    public class RenameFilesTask : FilesTaskBase
    {
        private readonly List<IFileSystemItem> _items;
        private readonly bool _isNewFolder;
        private IEnumerator<IFileSystemItem> _enumerator;
        private string _newName;

        public RenameFilesTask([NotNull] IEnumerable<IFileSystemItem> items)
        {
            // Copied to a list so the count and order stay fixed while items are renamed.
            _items = items.ToList();
        }

        /// <summary>
        /// Names a folder that was just created.
        /// </summary>
        public RenameFilesTask([NotNull] IDirectory newFolder)
            : this(new IFileSystemItem[] { newFolder })
        {
            _isNewFolder = true;
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// True when the task renames the item; false when it only settles on a free name.
        /// </summary>
        protected virtual bool RenamesItem
        {
            get { return true; }
        }

        public override string GetTaskName()
        {
            if (_isNewFolder)
            {
                return "New Folder";
            }

            return CurrentItem is IDirectory ? "Rename Folder" : "Rename File";
        }

        public void Resume([CanBeNull] string newName)
        {
            // A null name becomes empty, which ProcessItem rejects as InvalidName, so the caller
            // is asked again.
            _newName = newName ?? string.Empty;
            Resume();
        }

        public override void Resume(bool skip)
        {
            _newName = null;
            // Skipping advances past the current item, and with none left the task completes
            // instead of suspending again; without skip the enumerator stays on the same item.
            if (skip && !_enumerator.MoveNext())
            {
                Complete();
                return;
            }

            Resume();
        }

        protected override bool Initialize()
        {
            _enumerator = _items.GetEnumerator();
            // False for an empty list.
            return _enumerator.MoveNext();
        }

        protected override void ProcessFiles()
        {
            do
            {
                if (IsCancelled)
                {
                    break;
                }

                CurrentItem = _enumerator.Current;
                // No pending name: suspend on this item without advancing.
                if (_newName == null)
                {
                    OnSuspended(null);
                    return;
                }

                var newName = _newName;
                // Cleared before use so the next item suspends for its own name.
                _newName = null;
                if (!ProcessItem(newName))
                {
                    // Stop on the failed item without advancing the enumerator.
                    return;
                }
            }
            while (_enumerator.MoveNext());

            Complete();
        }

        private bool ProcessItem(string newName)
        {
            if (!CurrentItem.Exists)
            {
                OnError(FileManagerError.ItemNotFound, null, null);
                return false;
            }

            var fileSystem = CurrentItem.FileSystem;
            // For a file only the part before the extension must be non-blank: "plan.dwg" gives
            // "plan", while ".dwg" gives an empty base and is rejected.
            var baseName = CurrentItem is IFile ? System.IO.Path.GetFileNameWithoutExtension(newName) : newName;
            if (baseName.Trim().Length == 0 || !fileSystem.IsValidName(newName))
            {
                OnError(FileManagerError.InvalidName, null, null);
                return false;
            }

            // Keeping the current name is accepted without renaming; when RenamesItem is false
            // this shortcut is off, so the item's own name goes on to the duplicate lookup below.
            if (RenamesItem && fileSystem.AreEqualNames(newName, CurrentItem.Name))
            {
                return true;
            }

            var parent = CurrentItem.Parent;
            // A file of that name is looked up first, then a folder; an item without a parent
            // skips the duplicate check.
            var existingItem = parent == null ? null : (IFileSystemItem)parent.GetFile(newName) ?? parent.GetDirectory(newName);
            if (existingItem != null)
            {
                OnError(FileManagerError.DuplicateName, null, existingItem);
                return false;
            }

            try
            {
                if (RenamesItem)
                {
                    CurrentItem.Rename(newName);
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                OnError(FileManagerError.UnauthorizedAccess, exception, null);
                return false;
            }
            catch (Exception exception)
            {
                OnError(FileManagerError.UnexpectedError, exception, null);
                return false;
            }

            return true;
        }
    }
}
