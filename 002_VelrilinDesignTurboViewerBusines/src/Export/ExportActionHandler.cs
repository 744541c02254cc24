/*
 * Turns a chosen export type into a local file through the drawing controller, then sends it by
 * email or uploads it to a cloud directory. Uploads run on a background task, poll progress
 * through the progress service and report through two event handlers that detach themselves when
 * they fire. When an upload completes, its share link is mailed to the list held in _emailList,
 * which SendToCloud stores before it starts the upload. Errors are shown as alert dialogs, not
 * thrown to the caller.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    using Cirrious.CrossCore;

    using Core;
    using Core.UserInteraction;

    using Framework;
    using Framework.FileSystem;

    using CSLib.Net.Annotations;
    using System.Linq;

    using ViewModels;

    /// <summary>
    /// Help working by the export actions by file system.
    /// </summary>
    public class ExportActionHandler
    {
        [CanBeNull]
        public DocumentViewerViewModel DocumentViewerViewModel { get; set; }

        /// <summary>
        /// Blank sends mail with no attachment; every other type must first produce a file, and a
        /// null result means nothing is sent. The scene is saved only on the attachment path,
        /// before the sender is called.
        /// </summary>
        public void SendEmail(ExportFileType fileType, List<string> emaiList = null)
        {
            switch (fileType)
            {
                case ExportFileType.Blank:
                    {
                        _sender.SendEmail(emaiList);
                        break;
                    }

                default:
                    {
                        var fileInfo = GetFileInfo(fileType);

                        if (fileInfo == null)
                        {
                            return;
                        }

                        // save current scene
                        _drawingController.SaveScene();

                        _sender
                            .SendEmail(fileInfo, emaiList);

                        break;
                    }
            }
        }

        /// <summary>
        /// Passes the addresses straight to the export sender; no file is built.
        /// </summary>
        public void SendEmailInvitation(List<string> emails)
        {
            _sender.SendEmailInvitation(emails);
        }

        /// <summary>
        /// Picks a unique name on the calling thread, then uploads on a background task.
        /// currentDirectory must be a CloudDirectory, because the cast inside the task fails
        /// otherwise. The overwrite flag is passed through unchanged even though the name is
        /// already unique.
        /// </summary>
        public void SendToCloudCreateNew(ExportFileType fileType, IDirectory currentDirectory, bool overwrite)
        {
            var fileInfo = GetFileInfo(fileType);

            if (fileInfo == null)
            {
                return;
            }

            var newFileName = currentDirectory.GetUniqueFileName(fileInfo.Name, "");

            Task.Factory.StartNew(() =>
            {
                var cloudDirectory = (CloudDirectory)currentDirectory;
                var process = cloudDirectory.Upload(fileInfo.FullName, newFileName, overwrite);

                // A null process means the upload never started, so there is no progress to track
                // and no handler to attach.
                if (process == null)
                {
                    this.ShowErrorMessage("File upload failed");
                    return;
                }

                // The progress service re-reads process.Progress every 200 units of its interval
                // until a handler calls StopProgress.
                _progressService.StartProgressWithRefreshInterval(200, ProgressState.Uploading, () => process.Progress);
                process.Completed += this.OnUploadProcessCompleted;
                process.Failed += this.OnUploadProcessFailed;
            });
        }

        /// <summary>
        /// Stores the email list for the completion handler, then checks the target folder for a
        /// file with the same name. If one exists, the user picks a button: Button1 overwrites,
        /// Button2 keeps both under a unique name, and any other answer cancels, leaving the
        /// popover open.
        /// </summary>
        public void SendToCloud(ExportFileType fileType, IDirectory currentDirectory, bool overwrite, Action closePopover, List<string> emailList = null)
        {
            var fileInfo = GetFileInfo(fileType);

            if (fileInfo == null)
            {
                return;
            }

            var cloudDirectory = (CloudDirectory)currentDirectory;
            // Kept in a field because the share link is only mailed later, from
            // OnUploadProcessCompleted.
            _emailList = emailList;

            if (cloudDirectory.GetFile(fileInfo.Name) != null)
            {
                Mvx.Resolve<IUserInteraction>().ConfirmThreeButtons(
                    "A file with the same name already exists.",
                    answer =>
                    {
                        var needOverwrite = false;
                        switch (answer)
                        {
                            case ConfirmThreeButtonsResponse.Button1:
                                needOverwrite = true;
                                break;
                            case ConfirmThreeButtonsResponse.Button2:
                                break;
                            default:
                                return;
                        }

                        // The popover closes only once the user has chosen to upload.
                        closePopover();

                        // Here is upload with final overwrite or keep both
                        this.Upload(cloudDirectory, fileInfo, needOverwrite);
                    },
                    "Upload File",
                    "Override",
                    "Keep both",
                    "Cancel");
                // The upload happens inside the dialog callback, so this path must not fall
                // through to the upload below.
                return;
            }

            // upload if file doesn't exist
            closePopover();
            // Overwrite is false, so Upload still asks the directory for a unique name.
            this.Upload(cloudDirectory, fileInfo, false);
        }
        
        /// <summary>
        /// Uploads under the local file name; without overwrite, under a name not taken there yet.
        /// </summary>
        private void Upload(CloudDirectory cloudDirectory, FileSystemInfo fileInfo, bool overwrite)
        {
            // Runs on a background task so the caller returns at once; failures reach the user
            // only through dialogs.
            Task.Factory.StartNew(() =>
            {
                var process = cloudDirectory.Upload(fileInfo.FullName, overwrite ? fileInfo.Name : cloudDirectory.GetUniqueFileName(fileInfo.Name, string.Empty), overwrite);

                if (process == null)
                {
                    this.ShowErrorMessage("File upload failed");
                    return;
                }

                _progressService.StartProgressWithRefreshInterval(200, ProgressState.Uploading, () => process.Progress);
                process.Completed += this.OnUploadProcessCompleted;
                process.Failed += this.OnUploadProcessFailed;
            });
        }

        /// <summary>
        /// Detaches both handlers so the process cannot call back into this handler again, then
        /// stops the progress display. If the process reports FileExists, the message becomes "File
        /// upload failed A file with the same name already exists."
        /// </summary>
        private void OnUploadProcessFailed(object sender, EventArgs e)
        {
            var process = (ICloudFileTransferProcess)sender;
            process.Completed -= this.OnUploadProcessCompleted;
            process.Failed -= this.OnUploadProcessFailed;
            
            _progressService.StopProgress();

            var errorMessage = "File upload failed" + (process.FileExists ? " A file with the same name already exists." : string.Empty);
            this.ShowErrorMessage(errorMessage);
        }

        /// <summary>
        /// Gets the share link before stopping the progress display. The email is sent only when
        /// the link is non-empty, to the list stored by the last SendToCloud call.
        /// </summary>
        private void OnUploadProcessCompleted(object sender, EventArgs e)
        {
            var process = (ICloudFileTransferProcess)sender;
            process.Completed -= this.OnUploadProcessCompleted;
            process.Failed -= this.OnUploadProcessFailed;

            var link = process.GetShareLink();
            _progressService.StopProgress();

            if (!string.IsNullOrEmpty(link))
            {
                _sender.SendEmail(process, link, _emailList);
            }
        }

        /// <summary>
        /// Maps the export type to a local file path, creating the file when needed. It returns
        /// null when the path stays empty: a failed DWG export, or Blank, Html, Report and
        /// PunchList, which have no case here.
        /// </summary>
        [CanBeNull]
        private FileInfo GetFileInfo(ExportFileType fileType)
        {
            var filePath = string.Empty;

            switch (fileType)
            {
                case ExportFileType.Screenshot:
                    {
                        // The name "plan" gives "plan_screenshot.jpg" inside the cache folder; a
                        // null cache folder makes this a relative path. The screenshot delegate is
                        // invoked only if one is set, and the path is returned either way.
                        filePath = Path.Combine(
                                _drawingController.LoadedFile.CacheFolderPath ?? string.Empty,
                                _drawingController.LoadedFile.Name + "_screenshot.jpg");

                        if (_drawingController.TakeScreenShot != null)
                        {
                            _drawingController.TakeScreenShot(filePath, false);
                        }

                        break;
                    }

                case ExportFileType.Original:
                    {
                        // Returns the loaded file's own path; no copy is made.
                        filePath = _drawingController.LoadedFile.Path;
                        break;
                    }

                case ExportFileType.Dwg:
                    {
                        // The name "plan" with the layout "Model" gives "plan_Model_Markup.dwg".
                        const string template = "{0}_{1}_Markup.dwg";
						var file = _drawingController.LoadedFile;
                        var dwgPath = Path.Combine(
                                file.CacheFolderPath ?? string.Empty,
                                string.Format(template, file.Name, _drawingController.CurrentLayoutName));

                        // Both the export result and a file check must succeed; otherwise filePath
                        // stays empty and the method returns null.
                        if (_drawingController.ExportMarkupScenetoDwg(IntPtr.Zero, dwgPath) && File.Exists(dwgPath))
                        {
                            filePath = dwgPath;
                        }
                        else
                        {
                            this.ShowErrorMessage("Could not export markup data to dwg file");
                        }

                        break;
                    }

                case ExportFileType.Tap:
                    {
                        var file = _drawingController.LoadedFile;

                        // The markup path "/x/plan" gives the archive "/x/plan.tap". Its parent
                        // folder is created first; appending string.Empty turns the DirectoryInfo
                        // into a string.
                        filePath = string.Format("{0}.tap", file.MarkupPath);

                        CommonHelper.CreatePathIfNeeded(Directory.GetParent(filePath) + string.Empty);

                        var markupDataPath = file.MarkupDataPath;
                        // Resource paths in Item2 are joined onto markupDataPath, but only when
                        // that path is non-empty; otherwise no markup files are packed.
                        var markupPathList = _drawingController.GetAllMarkupResources(markupDataPath);
                        var markupFiles = string.IsNullOrEmpty(markupDataPath)
                            ? new List<string>()
                            : markupPathList.Item2.Select(item => Path.Combine(markupDataPath, item.Path)).ToList();

                        var files = new[] { file.Path };
                        var folders = new[] { file.MarkupPath };
                        var excludedFolders = new List<string>();

						// Packs the drawing, the markup folder and the listed resources into the
						// .tap file at filePath, with no excluded folders.
						Packing.PackDirectory(filePath, files, folders, excludedFolders, markupDataPath, markupFiles);
                        break;
                    }
            }

            return string.IsNullOrEmpty(filePath)
                ? null
                : new FileInfo(filePath);
        }

        /// <summary>
        /// AlertAsync is not awaited, so this returns before the user dismisses the dialog.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            Mvx.Resolve<IUserInteraction>().AlertAsync(message, "Error", "OK");
        }

        /// <summary>
        /// Resolved when the handler is constructed, so these services must already be registered
        /// with InstanceResolver by then.
        /// </summary>
        private readonly IExportAction _sender = ApplicationBase.InstanceResolver.Resolve<IExportAction>();
        private readonly IDrawingController _drawingController = ApplicationBase.InstanceResolver.Resolve<IDrawingController>();
        private readonly IProgressService _progressService = ApplicationBase.InstanceResolver.Resolve<IProgressService>();
        /// <summary>
        /// The only state shared between calls: written by SendToCloud and read by
        /// OnUploadProcessCompleted.
        /// </summary>
        private List<string> _emailList;
    }
}
