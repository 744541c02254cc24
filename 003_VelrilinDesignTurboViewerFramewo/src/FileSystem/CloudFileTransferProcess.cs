/*
 * Runs one download or upload on a thread-pool task, reporting percent progress from SharpBox
 * transfer callbacks. Each run ends through OnTransferComplete or OnTransferFailed, which clear
 * IsActive and call Raise with the failure flag. Download writes to a temporary file and only then
 * copies it over the local path; the temporary file is deleted in every case. Upload can first
 * check the destination for an existing name, records FileExists when there is a conflict, and
 * keeps the uploaded entry for FileName, CloudType and GetShareLink.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AppLimit.CloudComputing.SharpBox;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    partial class CloudFileTransferProcess : ICloudFileTransferProcess
    {
        /// <summary>
        /// Volatile because it is written by transfer callbacks on the task thread and read from
        /// other threads.
        /// </summary>
        volatile int _progress;

        public bool IsActive { get; private set; }

        public bool IsUploadProcess { get; private set; }

        public int Progress
        {
            get
            {
                return _progress;
            }
            private set
            {
                _progress = value;
            }
        }

        public bool FileExists { get; private set; }

        public string FileName
        {
            get
            {
                // Null for a download; for an upload it depends on UploadedFile, which is set only
                // after the upload returns.
                return IsUploadProcess ? UploadedFile.Name : null;
            }
        }

        public string CloudType
        {
            get
            {
                return UploadedFile != null ? UploadedFile.GetDataTransferAccessor().GetCloudType() : null;
            }
        }

        public string UploadPath { get; private set; }

        public ICloudFileSystemEntry UploadedFile { get; private set; }

        public void Download(CloudFile file)
        {
            _progress = 0;
            IsActive = true;
            Task.Factory.StartNew(() =>
            {
                var tempFile = null as string;
                try
                {
                    // Downloading into a temporary file means file.Path is overwritten only after
                    // the whole transfer succeeds.
                    tempFile = Path.GetTempFileName();
                    using (var stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                    {
                        file.CloudItem.GetDataTransferAccessor().Transfer(stream, nTransferDirection.nDownload, OnTransferProgressChanged, null);
                    }
                    // The overwrite flag is true, so an existing local copy is replaced.
                    File.Copy(tempFile, file.Path, true);
                }
                catch
                {
                    OnTransferFailed();
                    return;
                }
                finally
                {
                    // Runs on both the success and failure paths, before the failure return takes
                    // effect.
                    if (!string.IsNullOrEmpty(tempFile) && File.Exists(tempFile))
                        File.Delete(tempFile);
                }
                // Reached only when the download and copy succeeded.
                OnTransferComplete();
            });
        }

        public void Upload([NotNull] CloudStorage storage, [NotNull] string filePath, [NotNull] CloudDirectory destinationFolder, [CanBeNull] string targetFileName, bool overwrite)
        {
            _progress = 0;
            IsActive = true;
            IsUploadProcess = true;
            // Captured synchronously, so it is available while the task is still running.
            UploadPath = destinationFolder.RemotePath;

            // Example: a source of "C:\docs\plan.pdf" with no target name uploads as "plan.pdf".
            if (string.IsNullOrEmpty(targetFileName))
                targetFileName = Path.GetFileName(filePath);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var currentFolder = destinationFolder.CloudItem;

                    if (overwrite == false)
                    {
                        var currentFolderParent = (currentFolder != null) ? currentFolder.Parent : null;

                        var destination = storage.GetFolder(destinationFolder.RemotePath, currentFolderParent);
                        // The name check ignores case using the current culture; a match fails the
                        // transfer without uploading and sets FileExists.
                        if (destination.Any(f => string.Equals(f.Name, targetFileName, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            FileExists = true;
                            OnTransferFailed();
                            return;
                        }
                    }
                    if (currentFolder == null)
                        currentFolder = storage.GetFolder(destinationFolder.RemotePath);
                    UploadedFile = storage.UploadFile(filePath, currentFolder, targetFileName, OnTransferProgressChanged);
                }
                catch (Exception ex)
                {
                    var message = ex.Message;
                    OnTransferFailed();
                    return;
                }
                OnTransferComplete();
            });
        }

        public string GetShareLink()
        {
            // Returns null for a download, and also when the share link request throws.
            if (!IsUploadProcess)
                return null;

            try
            {
                return UploadedFile.GetDataTransferAccessor().GetShareLink();
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                return null;
            }
        }

        void OnTransferComplete()
        {
            IsActive = false;
            Raise(false);
        }

        void OnTransferFailed()
        {
            IsActive = false;
            Raise(true);
        }

        void OnTransferProgressChanged(object sender, FileDataTransferEventArgs e)
        {
            // Stores the percentage reported by each transfer callback.
            Progress = e.PercentageProgress;
        }
    }
}
