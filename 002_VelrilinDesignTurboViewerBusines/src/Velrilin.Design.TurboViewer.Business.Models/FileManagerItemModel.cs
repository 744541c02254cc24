/*
 * Wraps a file system item as a bindable row. Selected, Checked and ReadyForEdit raise change
 * notifications only when the value actually changes. Date and Thumbnail are computed from the
 * item on every read. Thumbnail chooses a folder icon, an existing thumbnail or preview file, or a
 * drawable named after the file's extension.
 */
using System;
using System.Globalization;
using System.IO;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of the file list: the item, its selection and edit-mode check, and the date and image
    /// the row shows.
    /// </summary>
    public class FileManagerItemModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Extensions that have their own document_&lt;ext&gt;_64 drawable; any other extension
        /// maps to document_other_64. The lookup is case-sensitive against these lower-case
        /// entries, so Thumbnail lowers the extension first.
        /// </summary>
        private static readonly string[] _documentIcons = { "dgn", "dwg", "dxf", "jpg", "pdf", "shx", "tap", "zip" };

        private readonly IFileSystemItem _fileSystemItem;
        private bool _selected;
        private bool _checked;
        private bool _readyForEdit;

        public FileManagerItemModel(IFileSystemItem fileSystemItem)
        {
            _fileSystemItem = fileSystemItem;
        }

        public IFileSystemItem FileSystemItem
        {
            get { return _fileSystemItem; }
        }

        public bool IsDirectory
        {
            get { return _fileSystemItem is IDirectory; }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Skipping equal values keeps bindings from being notified when nothing changed.
                // The other setters in this class use the same guard.
                if (_selected == value)
                {
                    return;
                }

                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                RaisePropertyChanged(() => Checked);
            }
        }

        /// <summary>
        /// True while the list is in edit mode, which shows the row's check box.
        /// </summary>
        public bool ReadyForEdit
        {
            get { return _readyForEdit; }
            set
            {
                if (_readyForEdit == value)
                {
                    return;
                }

                _readyForEdit = value;
                RaisePropertyChanged(() => ReadyForEdit);
            }
        }

        public string Date
        {
            // "g" gives the short date and short time in the device's current culture. The text is
            // rebuilt on every read.
            get { return _fileSystemItem.LastWriteTime.ToString("g", CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// The file's thumbnail, else its preview, when the image exists; otherwise the icon of its
        /// kind.
        /// </summary>
        public string Thumbnail
        {
            get
            {
                var file = _fileSystemItem as IFile;
                // Any item that is not an IFile, such as a directory, shows the folder icon.
                if (file == null)
                {
                    return "res:@drawable/folder_blue";
                }

                // Disk existence is checked on every read. A recorded path whose file is gone
                // falls through to the preview and then to the icon.
                if (file.ThumbnailImagePath != null && File.Exists(file.ThumbnailImagePath))
                {
                    return file.ThumbnailImagePath;
                }

                if (file.PreviewImagePath != null && File.Exists(file.PreviewImagePath))
                {
                    return file.PreviewImagePath;
                }

                // TrimStart removes every leading dot. For example, ".DWG" becomes "dwg" and
                // yields res:@drawable/document_dwg_64, while ".docx" yields document_other_64.
                var extension = file.Extension.TrimStart('.').ToLowerInvariant();
                return string.Format(CultureInfo.InvariantCulture, "res:@drawable/document_{0}_64",
                    Array.IndexOf(_documentIcons, extension) >= 0 ? extension : "other");
            }
        }
    }
}
