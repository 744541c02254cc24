/*
 * Walks a set of source items depth-first and pastes each one into a destination folder, with
 * derived tasks supplying the copy or move actions. The walk is a lazy iterator, and it swaps the
 * current destination folder while it yields a folder's contents. ProcessFiles handles one item
 * per iteration and stops to suspend on a conflict, a missing item or an exception. The Resume
 * overloads record the user's choice and restart the worker, which picks up again at the same
 * item. The walk and the processing loop share the skip flag, the pasted folder name and the
 * destination field, so the order of steps matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public abstract class PasteFilesTask : FilesTaskBase
  {
    [NotNull] private readonly IEnumerable<IFileSystemItem> _itemsToPaste;

    private bool _clearOverrideFlag;
    private IDirectory _destinationDirectory;
    private IEnumerator<IFileSystemItem> _enumerator;
    private bool? _mergeDirectories;
    private bool? _overwriteFile;
    private bool _skipDirectory;

    protected PasteFilesTask(IEnumerable<IFileSystemItem> itemsToPaste, IDirectory destinationDirectory)
    {
      // The source items are copied into a list at construction, so later changes to the caller's
      // collection don't affect the task.
      _itemsToPaste = itemsToPaste.ToList();
      _destinationDirectory = destinationDirectory;
    }

    public IEnumerable<IFileSystemItem> Items { get { return _itemsToPaste; } }
    /// <summary>
    /// Set by the derived task when it pasted the current folder under another name; its
    /// contents then go into that folder.
    /// </summary>
    protected string PastedDirectoryName { get; set; }
    [NotNull]
    protected IDirectory CurrentDestinationDirectory { get { return _destinationDirectory; } }

    #region Overrides

    public override void Resume(bool skip)
    {
      // Without skip, the worker restarts at the same item, which retries it. With skip, a
      // folder's contents are also skipped, and the task completes if nothing follows.
      var hasMoreItems = true;
      if (skip)
      {
        if (CurrentItem is IDirectory) SkipDirectory();
        hasMoreItems = _enumerator.MoveNext();
      }
      if (hasMoreItems)
      {
        Resume();
        return;
      }
      Complete();
    }

    public void Resume(bool overrideConflictingItem, bool applyToAll)
    {
      // If the choice is not applied to all, the flag makes the processing loop clear the choice
      // after one use. Because resuming retries the same item, the choice affects only the item in
      // conflict.
      _clearOverrideFlag = !applyToAll;
      if (ConflictingItem is IFile) _overwriteFile = overrideConflictingItem;
      else _mergeDirectories = overrideConflictingItem;
      Resume();
    }
    #endregion
    
    #region //Methods
    protected abstract bool OnSourceAndDestinationItemsAreSame();
    protected virtual void OnFilesProcessingComplete()
    {
    }
    #endregion
    #region //Protect

    protected abstract void OverrideConflictingDirectory();
    protected abstract void OverrideConflictingFile();
    protected abstract void ProcessDirectory();
    protected abstract void ProcessFile();
    protected override bool Initialize()
    {
      _enumerator = EnumerateFiles(_itemsToPaste).GetEnumerator();
      // This is the first MoveNext, which is why ProcessFiles uses a do-while loop that reads
      // Current before it advances.
      return _enumerator.MoveNext();
    }
    [NotNull]
    private IEnumerable<IFileSystemItem> EnumerateFiles([NotNull] IEnumerable<IFileSystemItem> fileSystemItems)
    {
      foreach (var item in fileSystemItems)
      {
        // A hidden item is skipped together with everything inside it.
        if (item.IsHidden) continue;
        yield return item;
        var subdirectory = item as IDirectory;
        if (subdirectory != null)
        {
          // A folder is yielded before its contents are walked, and this flag is read only on the
          // next advance. So a skip set while that folder was processed prevents the walk into it.
          if (_skipDirectory)
          {
            _skipDirectory = false;
            continue;
          }
          var originalDestinationDirectory = _destinationDirectory;
          // For example, when folder A is pasted into D, D/A becomes the destination for A's
          // contents and D is restored afterwards. A renamed copy's name is used only once and
          // then cleared.
          _destinationDirectory = _destinationDirectory.GetDirectory(PastedDirectoryName ?? item.Name);
          PastedDirectoryName = null;
          foreach (var sourcesItem in EnumerateFiles(subdirectory.GetItems()))
          {
            yield return sourcesItem;
          }
          _destinationDirectory = originalDestinationDirectory;
        }
      }
    }

    protected override void ProcessFiles()
    {
      do
      {
        if (IsCancelled) break;
        CurrentItem = _enumerator.Current;
        try
        {
          bool success;
          var sourceDirectory = CurrentItem as IDirectory;
          bool? overwriteConflict;
          if (sourceDirectory != null)
          {
            overwriteConflict = _mergeDirectories;
            if (_clearOverrideFlag)
            {
              _clearOverrideFlag = false;
              _mergeDirectories = null;
            }
          }
          else
          {
            overwriteConflict = _overwriteFile;
            if (_clearOverrideFlag)
            {
              _clearOverrideFlag = false;
              _overwriteFile = null;
            }
          }

          // An item that disappeared after the walk started stops the task with ItemNotFound.
          if (!CurrentItem.Exists)
          {
            OnError(FileManagerError.ItemNotFound, null, null);
            return;
          }
          if (sourceDirectory != null)
          {
            // A folder cannot be pasted into itself or any of its subfolders. Doing so would
            // recurse without end, so the task stops with an error that names the destination.
            if (Equals(sourceDirectory, _destinationDirectory) || sourceDirectory.IsParentOf(_destinationDirectory))
            {
              Suspend(_destinationDirectory, true);
              return;
            }
            success = ProcessItem(_destinationDirectory.GetDirectory(CurrentItem.Name),
                                  SkipDirectory, OverrideConflictingDirectory, ProcessDirectory, overwriteConflict);
          }
          else
          {
            success = ProcessItem(_destinationDirectory.GetFile(CurrentItem.Name),
                                  SkipFile, OverrideConflictingFile, ProcessFile, overwriteConflict);
          }
          // A false result means the task was suspended for a decision, so the worker ends here.
          if (!success) return;
        }
        catch (UnauthorizedAccessException exception)
        {
          // The destination is named as the conflicting item because access failures are reported
          // against it.
          OnError(FileManagerError.UnauthorizedAccess, exception, _destinationDirectory);
          return;
        }
        catch (Exception exception)
        {
          Suspend(exception);
          return;
        }
      } while (_enumerator.MoveNext());
      OnFilesProcessingComplete();
      Complete();
    }
    protected virtual void SkipFile()
    {
    }
    #endregion

    #region //Private
    /// <summary>
    /// A missing target gets the default action. A target that is the source itself gets the
    /// derived handler. An undecided conflict suspends the task. Otherwise the stored choice picks
    /// override or skip.
    /// </summary>
    private bool ProcessItem<TItem>([CanBeNull] TItem existingItem, [NotNull] Action skipAction,
                                    [NotNull] Action overrideAction, [NotNull] Action defaultAction, [CanBeNull] bool? overwriteConflict)
      where TItem : class, IFileSystemItem
    {
      if (existingItem != null)
      {
        if (Equals(CurrentItem, existingItem)) return OnSourceAndDestinationItemsAreSame();

        if (overwriteConflict == null)
        {
          Suspend(existingItem, false);
          return false;
        }
        if (overwriteConflict.Value) overrideAction.Invoke();
        else skipAction.Invoke();
      }
      else defaultAction.Invoke();
      return true;
    }

    private void SkipDirectory()
    {
      _skipDirectory = true;
    }

    private void Suspend(IFileSystemItem conflictingItem, bool cannotPasteSourceFolderIntoItself)
    {
      if (cannotPasteSourceFolderIntoItself)
      {
        OnError(FileManagerError.DestinationFolderIsASubfolderOfTheSourceFolder, null, conflictingItem);
      }
      else
      {
        OnSuspended(conflictingItem);
      }
    }

    private void Suspend(Exception exception)
    {
      OnError(FileManagerError.UnexpectedError, exception, null);
    }
    #endregion
  }
}
