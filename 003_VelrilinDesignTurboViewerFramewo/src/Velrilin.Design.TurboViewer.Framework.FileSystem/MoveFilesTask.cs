using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    /// <summary>
    /// Paste task that moves (cut and paste): each file is copied with its cache and markup and
    /// then deleted; folders are created (or merged) at the destination and removed from the
    /// source at the end once nothing is left in them.
    /// </summary>
    public sealed class MoveFilesTask : PasteFilesTask
    {
        private readonly List<IDirectory> _movedDirectories = new List<IDirectory>();

        public MoveFilesTask([NotNull] IEnumerable<IFileSystemItem> itemsToMove, [NotNull] IDirectory destinationDirectory)
            : base(itemsToMove, destinationDirectory)
        {
        }

        #region Overrides

        public override string GetTaskName()
        {
            return CurrentItem is IDirectory
                       ? "Move Folder"
                       : "Move File";
        }

        /// <summary>
        /// An item cut and pasted into its own folder is reported, not moved.
        /// </summary>
        protected override bool OnSourceAndDestinationItemsAreSame()
        {
            OnError(FileManagerError.TheCutPasteSourceIsTheSameAsDestination, null, CurrentItem);
            return false;
        }

        protected override void OnFilesProcessingComplete()
        {
            // Deepest folders first, so a parent is empty once its subfolders are gone. A folder
            // that still holds skipped or hidden items stays.
            for (int i = _movedDirectories.Count - 1; i >= 0; i--)
            {
                var directory = _movedDirectories[i];
                try
                {
                    directory.Refresh();
                    if (directory.Exists && !directory.GetItems().Any())
                    {
                        directory.Delete();
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        protected override void OverrideConflictingDirectory()
        {
            _movedDirectories.Add((IDirectory)CurrentItem);
        }

        protected override void OverrideConflictingFile()
        {
            MoveFile(true);
        }

        protected override void ProcessDirectory()
        {
            CurrentDestinationDirectory.CreateDirectory(CurrentItem.Name);
            _movedDirectories.Add((IDirectory)CurrentItem);
        }

        protected override void ProcessFile()
        {
            MoveFile(false);
        }

        #endregion

        private void MoveFile(bool overwrite)
        {
            var sourceFile = (IFile)CurrentItem;
            sourceFile.CopyTo(CurrentDestinationDirectory, overwrite);
            sourceFile.Delete();
        }
    }
}
