/*
 * Deletes a batch of file system items one after another. The items are copied into a list, and
 * one enumerator over that list is kept across calls. Initialize puts the enumerator on the first
 * item and reports whether there is one. ProcessFiles then deletes items until the list ends or
 * cancellation is seen, both of which complete the task. It also stops at an item that is missing
 * or fails to delete, reporting an error and leaving the enumerator on that item. Resume(bool)
 * carries on from there, either retrying that item or, with skip, moving past it first.
 */
using System;
using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public sealed class DeleteFilesTask : FilesTaskBase
    {
        #region Fields

        /// <summary>
        /// Copy of the items passed to the constructor, made once; DeletedItems returns this same
        /// list, so it holds every item given rather than only those already removed.
        /// </summary>
        private readonly List<IFileSystemItem> _items;

        /// <summary>
        /// List enumerators are structs, so this one is kept in a writable field: MoveNext calls on
        /// it keep their position between ProcessFiles and Resume, which a copy in a local would
        /// not.
        /// </summary>
        private List<IFileSystemItem>.Enumerator _enumerator;

        #endregion

        #region Properties

        public List<IFileSystemItem> DeletedItems
        {
            get { return _items; }
        }

        #endregion

        #region  Methods


        public override void Resume(bool skip)
        {
            bool resume = true;
            
            if (skip)
            {
                // Skipping advances past the item that stopped the loop; when that was the last
                // item, MoveNext returns false and the task completes instead.
                resume = _enumerator.MoveNext();
            }

            if (resume)
            {
                Resume();
            }
            else
            {
                // End of batch reached, complete task.
                Complete();
            }
        }

        #endregion

        #region Constructors

        internal DeleteFilesTask([NotNull] IEnumerable<IFileSystemItem> items)
        {
            _items = new List<IFileSystemItem>(items);
        }

        #endregion

        public override string GetTaskName()
        {
            if (_items.Count <= 1)
            {
                // With a single item or none, the name follows the type of that item.
                return _items.Exists(item => item is IDirectory) ? "Delete Folder" : "Delete File";
            }

            return "Delete Multiple Items";
        }

        protected override bool Initialize()
        {
            _enumerator = _items.GetEnumerator();

            // Returns false for an empty list, so there is nothing for ProcessFiles to start on.
            return _enumerator.MoveNext();
        }

        protected override void ProcessFiles()
        {
            #region Loop files

            // A do-while is used because Initialize has already moved onto the first item; testing
            // MoveNext first would skip it.
            do
            {
                // Checked before each item; breaking out still reaches Complete below.
                if (IsCancelled)
                {
                    break;
                }

                CurrentItem = _enumerator.Current;

                #region Validate item

                if (!CurrentItem.Exists)
                {
                    // Returns without advancing, so the enumerator stays on the missing item for
                    // Resume to retry or skip.
                    OnError(FileManagerError.ItemNotFound, null, null);
                    return;
                }

                #endregion

                try
                {
                    CurrentItem.Delete();
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Caught before the general handler so access failures get their own error
                    // code.
                    OnError(FileManagerError.UnauthorizedAccess, ex, null);
                    return;
                }
                catch (System.Exception ex)
                {
                    OnError(FileManagerError.UnexpectedError, ex, null);
                    return;
                }
            }
            while (_enumerator.MoveNext());

            #endregion

            Complete();
        }
    }
}
