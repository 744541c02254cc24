/*
 * Represents a file pairing a local file with a SharpBox entry. Most path properties come from the
 * local file system's cache layout, and markup and file-info calls go to the local file. Download
 * starts only while the state is Missing: it keeps the transfer process, sets Downloading and
 * subscribes to its end events. When a transfer ends, SyncFailed is recorded, the process is
 * dropped and Update recomputes the state; on success the file system refreshes this file first.
 * While a process is held, Update forces the Downloading state.
 */
using System;
using System.IO;
using AppLimit.CloudComputing.SharpBox;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public sealed class CloudFile : CloudFileSystemItem<LocalFile, ICloudFileSystemEntry>, IFile
    {
        readonly CloudFileSystemBase _fileSystem;

        CloudFileTransferProcess _transferProcess;

        internal CloudFile([NotNull] CloudFileSystemBase fileSystem, [CanBeNull] LocalFile localFile, [CanBeNull] ICloudFileSystemEntry cloudFile, CloudDirectory parentDirectory)
            : base(fileSystem, parentDirectory, localFile, cloudFile)
        {
            _fileSystem = fileSystem;
            // Runs the overridden Update; no transfer exists yet, so the state comes from the base
            // computation.
            Update(localFile, cloudFile);
        }

        public string CacheConvertFilePath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetCacheConvertFilePath(this);
            }
        }

        public string CacheFolderPath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetCacheFolderPath(this);
            }
        }

        public override string Directory
        {
            get
            {
                // Relies on Parent being a CloudDirectory, which the constructor requires.
                return Parent.Path;
            }
        }

        public string Extension
        {
            get
            {
                var extension = System.IO.Path.GetExtension(Name);
                return extension;
            }
        }

        public override long Length
        {
            get
            {
                // The cloud entry's length is preferred; the local file's length is used only when
                // there is no cloud entry.
                if (CloudItem != null)
                    return CloudItem.Length;

                return LocalItem.Length;
            }
        }

        public string MarkupDataPath
        {
            get
            {
                // The markup data path is requested under the name "User".
                return _fileSystem.LocalFileSystem.GetMarkupDataPath(this, "User");
            }
        }

        public string MarkupPath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetMarkupPath(this);
            }
        }

        public string ContactsListPath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetWorkspaceFolderPath();
            }
        }

        [NotNull]
        public new CloudDirectory Parent
        {
            get
            {
                // The cast throws InvalidCastException if the base parent is not a CloudDirectory.
                return (CloudDirectory)base.Parent;
            }
        }

        public string PreviewImagePath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetPreviewImagePath(this);
            }
        }

        public string SnapshotImagePath
        {
            get 
            {
                return _fileSystem.LocalFileSystem.GetSnapshotImagePath(this);
            }
        }

        /// <summary>
        /// Set each time a transfer ends and kept until the next one ends.
        /// </summary>
        public bool SyncFailed { get; private set; }

        public int SyncProgress
        {
            get
            {
                // Percent progress from the active transfer, or 0 when none is running.
                return _transferProcess != null ? _transferProcess.Progress : 0;
            }
        }

        [CanBeNull]
        public ICloudFileTransferProcess TransferProcess
        {
            get
            {
                return _transferProcess;
            }
        }

        public string ThumbnailImagePath
        {
            get
            {
                return _fileSystem.LocalFileSystem.GetThumbnailImagePath(this);
            }
        }

        public void CopyTo(IDirectory directory, bool overwrite)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(IDirectory directory, bool overwrite, string fileName)
        {
            throw new NotImplementedException();
        }

        public void CreatePathIfNeeded(string fileName)
        {
            throw new NotImplementedException();
        }

        public override void Delete()
        {
            throw new NotImplementedException();
        }

        public void Download()
        {
            // Calls in any other state do nothing, so repeated calls while downloading start no
            // second transfer.
            if (State != CloudFileState.Missing)
                return;
            var transferProcess = _fileSystem.Download(this);
            _transferProcess = transferProcess;
            // Set at once so the state shows Downloading before any progress arrives.
            State = CloudFileState.Downloading;
            transferProcess.Completed += OnTransferCompleted;
            transferProcess.Failed += OnTransferFailed;
        }

        public bool IsNewFileInfo()
        {
            return LocalItem.IsNewFileInfo();
        }

        public object LoadMarkup(Type type, string name)
        {
            return LocalItem.LoadMarkup(type, name);
        }

        public string LoadMarkupVersion(string name)
        {
            return LocalItem.LoadMarkupVersion(name);
        }

        public FileStatus GetFileInfo()
        {
            throw new NotImplementedException();
        }

        public void RemoveFileInfo()
        {
            LocalItem.RemoveFileInfo();
        }

        public override void Rename(string newName)
        {
            throw new NotImplementedException();
        }

        public void SaveFileInfo(FileStatus fileStatus = null)
        {
            LocalItem.SaveFileInfo(null);
        }

        public void SaveMarkup(object obj, string name)
        {
            LocalItem.SaveMarkup(obj, name);
        }

        public object LoadPunchlistDB(Type type)
        {
            return LocalItem.LoadPunchlistDB(type);            
        }

        public void SavePunchlistDB(object obj)
        {
            LocalItem.SavePunchlistDB(obj);
        }

        protected override void Update()
        {
            // A held transfer overrides whatever the base would compute.
            if (_transferProcess != null)
            {
                State = CloudFileState.Downloading;
                return;
            }
            base.Update();
        }

        void OnTransferCompleted(object sender, EventArgs e)
        {
            // Refreshes from the file system before clearing the transfer, so the recomputed state
            // reflects the downloaded file.
            _fileSystem.Refresh(this);
            OnTransferFinished(false);
        }

        void OnTransferFailed(object sender, EventArgs e)
        {
            OnTransferFinished(true);
        }

        void OnTransferFinished(bool syncFailed)
        {
            SyncFailed = syncFailed;
            // Cleared before Update so the base state computation runs instead of the forced
            // Downloading.
            _transferProcess = null;
            Update();
        }
    }
}
