/*
 * Base class for long-running file tasks: it runs the task's processing on its own background
 * thread and reports the outcome through events. Run calls Initialize on the caller's thread and
 * starts ProcessFiles only if Initialize succeeds. A task pauses by recording an error or
 * conflict, raising an event and returning from ProcessFiles. Resume then starts a new thread that
 * continues from the saved state. Events are raised on whichever thread calls Complete, OnError or
 * OnSuspended, usually the worker thread.
 */
using System;
using System.Threading;

using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public abstract class FilesTaskBase
  {
    private Thread _thread;

    public event EventHandler Completed;
    public event EventHandler Suspended;
    public event EventHandler ErrorOccurred;

    [CanBeNull]
    public IFileSystemItem ConflictingItem { get; private set; }
    [NotNull]
    public IFileSystemItem CurrentItem { get; protected set; }
    [CanBeNull]
    public FileManagerError? Error { get; private set; }
    [CanBeNull]
    public Exception Exception { get; private set; }
    public bool IsCancelled { get; private set; }
    public bool IsRunning { get; private set; }
    public bool IsSuspended { get; private set; }

    public abstract void Resume(bool skip);
    public abstract string GetTaskName();
    protected abstract bool Initialize();
    protected abstract void ProcessFiles();

    public void Cancel()
    {
      IsCancelled = true;
      // Cancelling from another thread waits for the worker to stop. If the worker has already
      // completed, Completed is not raised a second time.
      if (_thread != null && _thread.IsAlive && _thread != Thread.CurrentThread)
      {
        _thread.Join();
        if (!IsRunning) return;
      }
      Complete();
    }

    public void Run()
    {
      if (IsRunning) return;

      // When Initialize returns false, for example because there are no items, no thread starts
      // and no event is raised.
      var success = Initialize();
      if (!success)
      {
        IsRunning = false;
        return;
      }
      IsRunning = true;
      StartThread();
    }

    protected void Complete()
    {
      IsRunning = false;
      if (Completed != null) Completed(this, EventArgs.Empty);
    }

    protected void OnError(FileManagerError error, [CanBeNull] Exception exception, [CanBeNull] IFileSystemItem conflictingItem)
    {
      ConflictingItem = conflictingItem;
      Error = error;
      Exception = exception;
      IsSuspended = true;
      if (ErrorOccurred!=null) ErrorOccurred(this, EventArgs.Empty);
    }

    protected void OnSuspended([CanBeNull] IFileSystemItem conflictingItem)
    {
      ConflictingItem = conflictingItem;
      Error = null;
      Exception = null;
      IsSuspended = true;
      if (Suspended!=null) Suspended(this, EventArgs.Empty);
    }

    /// <summary>
    /// This does nothing unless the task is suspended, so a stray call cannot start a second
    /// worker.
    /// </summary>
    protected void Resume()
    {
      if (!IsSuspended) return;

      IsSuspended = false;
      Error = null;
      Exception = null;
      StartThread();
    }

    private void StartThread()
    {
      _thread = new Thread(ProcessFiles);
      _thread.Start();
    }
  }
}
