/*
 * Copies files and folders into a destination folder, supplying the per-item actions that the
 * paste walk calls for each source item. Plain files are copied without overwriting, accepted
 * conflicts are overwritten, and merged folders need no action of their own because the walk
 * descends into the existing folder. When an item would land on itself, a copy is made under a
 * unique name built from the suffix. For a folder copy, the new folder's name is handed back so
 * the walk places the contents there.
 */
using System.Collections.Generic;

using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public sealed class CopyFilesTask : PasteFilesTask
  {
    [NotNull] private readonly string _fileCopyNameSuffix;

    public CopyFilesTask([NotNull] IEnumerable<IFileSystemItem> itemsToCopy, [NotNull] IDirectory destinationDirectory, [NotNull] string fileCopyNameSuffix)
      : base(itemsToCopy, destinationDirectory)
    {
      _fileCopyNameSuffix = fileCopyNameSuffix;
    }

    #region Overrides

    public override string GetTaskName()
    {
      return CurrentItem is IDirectory
               ? "Copy Folder"
               : "Copy File";
    }

    protected override bool OnSourceAndDestinationItemsAreSame()
    {
      var sourceFile = CurrentItem as IFile;
      if (sourceFile != null)
      {
        // The unique name is derived from the source name and the suffix, so copying a file into
        // its own folder adds a sibling instead of touching the original.
        var copyName = CurrentDestinationDirectory.GetUniqueFileName(sourceFile.Name, _fileCopyNameSuffix);
        sourceFile.CopyTo(CurrentDestinationDirectory, true, copyName);
      }
      else
      {
        // For a folder a new empty folder is created; the walk then copies its contents into it.
        var copyName = CurrentDestinationDirectory.GetUniqueDirectoryName(CurrentItem.Name + _fileCopyNameSuffix);
        CurrentDestinationDirectory.CreateDirectory(copyName);
        // EnumerateFiles reads this once, on the next advance, to descend into the renamed folder
        // instead of the original one.
        PastedDirectoryName = copyName;
      }
      return true;
    }

    /// <summary>
    /// Merging needs no step here, because the base walk then copies the folder's contents into the
    /// existing folder.
    /// </summary>
    protected override void OverrideConflictingDirectory()
    {
    }

    protected override void OverrideConflictingFile()
    {
      var sourceFile = (IFile) CurrentItem;
      // The true flag allows overwriting. It is reached only after the user chose to override this
      // conflict.
      sourceFile.CopyTo(CurrentDestinationDirectory, true);
    }

    protected override void ProcessDirectory()
    {
      CurrentDestinationDirectory.CreateDirectory(CurrentItem.Name);
    }

    protected override void ProcessFile()
    {
      var sourceFile = (IFile) CurrentItem;
      // Reached only when no item of that name exists, so no overwrite is requested.
      sourceFile.CopyTo(CurrentDestinationDirectory, false);
    }
    #endregion
  }
}
