/*
 * Creates one folder with a unique name inside a parent folder, as a single-step task on the base
 * worker thread. Any failure suspends the task with an error, and resuming it simply cancels,
 * which ends the task.
 */
using System;

using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public class CreateFolderTask : FilesTaskBase
  {
    [NotNull] private readonly string _folderName;
    [NotNull] private readonly IDirectory _parentDirectory;

    public CreateFolderTask([NotNull] IDirectory parentDirectory, [NotNull] string folderName)
    {
      _parentDirectory = parentDirectory;
      _folderName = folderName;
    }

    [CanBeNull]
    public IDirectory CreatedDirectory { get; private set; }

    #region Overrides

    public override void Resume(bool skip)
    {
      // There is nothing to retry or skip, so every resume ends the task through Cancel, which
      // raises Completed.
      Cancel();
    }

    public override string GetTaskName()
    {
      return "New Folder";
    }

    protected override bool Initialize()
    {
      return true;
    }

    protected override void ProcessFiles()
    {
      // Setting the parent as the current item gives the base class a non-null current item for
      // error reporting.
      CurrentItem = _parentDirectory;
      // A unique name keeps an existing folder of the same name from being reused.
      var uniqueFolderName = _parentDirectory.GetUniqueDirectoryName(_folderName);
      try
      {
        CreatedDirectory = _parentDirectory.CreateDirectory(uniqueFolderName);
      }
      catch (UnauthorizedAccessException exception)
      {
        OnError(FileManagerError.UnauthorizedAccess, exception, null);
        return;
      }
      catch (Exception exception)
      {
        OnError(FileManagerError.UnexpectedError, exception, null);
        return;
      }
      Complete();
    }
    #endregion
  }
}
