/*
 * Models one file on the local disk, built from a FileInfo and the LocalFileSystemBase that owns
 * it. Most properties read straight from the FileInfo, while the cache, markup, preview, workspace
 * and info-record paths are all worked out by that file system. Copy, rename and delete act on the
 * file first and then carry its cache and markup folders along. A small XML record of name, UTC
 * write time, full path and size is written after copy and rename, and IsNewFileInfo compares it
 * with the file's current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public class LocalFile : LocalFileSystemItem, IFile
    {
        private readonly FileInfo _fileInfo;
        private readonly LocalFileSystemBase _fileSystem;

        /// <summary>
        /// The same fileSystem object is passed to the base class and kept here, because the path
        /// helpers and the FileSystem property need the concrete LocalFileSystemBase type.
        /// </summary>
        public LocalFile(LocalFileSystemBase fileSystem, FileInfo fileInfo)
            : base(fileSystem)
        {
            this._fileSystem = fileSystem;
            this._fileInfo = fileInfo;
        }

        public string CacheFolderPath
        {
            get
            {
                return this._fileSystem.GetCacheFolderPath(this);
            }
        }

        public override string Directory
        {
            get
            {
                return this._fileInfo.DirectoryName;
            }
        }

        public override bool Exists
        {
            get
            {
                return this._fileInfo.Exists;
            }
        }

        public string Extension
        {
            get
            {
                return this._fileInfo.Extension;
            }
        }

        public IFileSystem FileSystem
        {
            get
            {
                return this._fileSystem;
            }
        }

        public override bool IsHidden
        {
            get
            {
                // Tests only the Hidden bit, so a file that is both hidden and read-only still
                // counts as hidden.
                return (this._fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
            }
        }

        public override DateTime LastWriteTime
        {
            get
            {
                return this._fileInfo.LastWriteTime;
            }
        }

        public override long Length
        {
            get
            {
                // FileInfo caches its state, so this value and the other FileInfo-backed values
                // can be stale until Refresh is called.
                return this._fileInfo.Length;
            }
        }

        public string MarkupDataPath
        {
            get
            {
                // Passes a fixed "User" segment, the same one that SaveMarkup and LoadMarkup pass
                // to GetMarkupPath.
                return this._fileSystem.GetMarkupDataPath(this, "User");
            }
        }

        public string WorkspaceFolderPath
        {
            get
            {
                return this._fileSystem.GetWorkspaceFolderPath();
            }
        }

        public string MarkupPath
        {
            get
            {
                return this._fileSystem.GetMarkupPath(this);
            }
        }

        public override string Name
        {
            get
            {
                return this._fileInfo.Name;
            }
        }

        /// <summary>
        /// Built on first use and then reused, so a later Rename of this file does not rebuild it.
        /// </summary>
        private LocalDirectory _parent;
        public override IDirectory Parent
        {
            get
            {
                // DirectoryName is null when the file sits at a drive root, and in that case
                // Parent stays null.
                if (this._parent == null && !string.IsNullOrEmpty(this.Directory))
                {
                    this._parent = new LocalDirectory(this._fileSystem, new DirectoryInfo(this.Directory));
                }

                return this._parent;
            }
        }

        public override string Path
        {
            get
            {
                return this._fileInfo.FullName;
            }
        }

        public string PreviewImagePath
        {
            get
            {
                return this._fileSystem.GetPreviewImagePath(this);
            }
        }

        public string SnapshotImagePath
        {
            get
            {
                return this._fileSystem.GetSnapshotImagePath(this);
            }
        }

        public string ThumbnailImagePath
        {
            get
            {
                return this._fileSystem.GetThumbnailImagePath(this);
            }
        }

        public string CacheConvertFilePath
        {
            get
            {
                return this._fileSystem.GetCacheConvertFilePath(this);
            }
        }

        public void CopyTo(IDirectory directory, bool overwrite)
        {
            // Keeps the same name, so copying "a.dwg" into a folder produces "<folder>/a.dwg".
            this.CopyTo(directory, overwrite, this.Name);
        }

        public void CopyTo(IDirectory directory, bool overwrite, string fileName)
        {
            // Only local directories are accepted, because the copy is done with System.IO on a
            // plain path.
            var localDirectory = directory as LocalDirectory;
            if (localDirectory == null)
            {
                throw new InvalidOperationException("Cannot copy file to the specified directory: unsupported file system.");
            }

            var newFilePath = System.IO.Path.Combine(localDirectory.Path, fileName);
            // When overwrite is false and the target already exists, the method returns without
            // copying anything and without touching the auxiliary folders or the info record.
            if (!overwrite && File.Exists(newFilePath))
            {
                return;
            }

            // By this point the target is either missing or may be replaced, so the copy is always
            // called with overwrite true.
            var newFileInfo = this._fileInfo.CopyTo(newFilePath, true);
            var newFile = new LocalFile(this._fileSystem, newFileInfo);

            // Copy auxiliary files.
            var oldCacheFolderPath = this._fileSystem.GetCacheFolderPath(this);
            var oldMarkupFolderPath = this._fileSystem.GetMarkupPath(this);
            // The destination paths are taken from a new LocalFile for the copy, so the file
            // system works them out from the new file rather than from this one.
            var newCacheFolderPath = this._fileSystem.GetCacheFolderPath(newFile);
            var newMarkupFolderPath = this._fileSystem.GetMarkupPath(newFile);
            CopyAuxiliaryFolder(oldCacheFolderPath, newCacheFolderPath);
            CopyAuxiliaryFolder(oldMarkupFolderPath, newMarkupFolderPath);

            // The copy gets its own info record, so IsNewFileInfo on it compares against the
            // copied file's state.
            newFile.SaveFileInfo();
        }

        public override void Delete()
        {
            // The file is deleted before its folders, so if this throws, the cache and markup
            // folders stay in place.
            this._fileInfo.Delete();

            // Delete auxiliary files.
            var cacheFolderPath = this._fileSystem.GetCacheFolderPath(this);
            var MarkupFolderPath = this._fileSystem.GetMarkupPath(this);
            if (!string.IsNullOrEmpty(cacheFolderPath) && System.IO.Directory.Exists(cacheFolderPath))
            {
                System.IO.Directory.Delete(cacheFolderPath, true);
            }

            if (!string.IsNullOrEmpty(MarkupFolderPath) && System.IO.Directory.Exists(MarkupFolderPath))
            {
                System.IO.Directory.Delete(MarkupFolderPath, true);
            }
        }

        public override void Refresh()
        {
            this._fileInfo.Refresh();
        }

        public bool IsNewFileInfo()
        {
            // Holds the same four fields that SaveFileInfo writes, taken from the cached FileInfo.
            // Length throws if the file no longer exists.
            var currentFileInfo = new FileStatus
            {
                Name = this._fileInfo.Name,
                Date = this._fileInfo.LastWriteTimeUtc,
                Path = this._fileInfo.FullName,
                Size = this._fileInfo.Length
            };

            var fileInfoPath = this._fileSystem.GetFileInfoPath(this);
            // With no record path or no saved record, the file is treated as new.
            if (fileInfoPath == null || !File.Exists(fileInfoPath))
            {
                return true;
            }

            var sr = new XmlSerializer(currentFileInfo.GetType());
            var fs = new FileStream(fileInfoPath, FileMode.Open, FileAccess.Read);
            try
            {
                var oldFileInfo = (FileStatus)sr.Deserialize(fs);
                // Whether a field-by-field match counts as equal depends on FileStatus.Equals.
                return !currentFileInfo.Equals(oldFileInfo);
            }
            catch
            {
                // A record that cannot be read or deserialized is also treated as new, so a
                // corrupt file makes the caller treat the file as changed rather than fail.
                return true;
            }
            finally
            {
                fs.Dispose();
            }
        }

        public override void Rename(string newName)
        {
            // A file with no parent folder name cannot be renamed in place, so the call does
            // nothing.
            if (this.Directory == null)
            {
                return;
            }

            var newFilePath = System.IO.Path.Combine(this.Directory, newName);
            // The old auxiliary paths must be read before MoveTo. MoveTo updates this FileInfo, so
            // the same calls made after it are based on the new name.
            var cacheFolderPath = this._fileSystem.GetCacheFolderPath(this);
            var markupFolderPath = this._fileSystem.GetMarkupPath(this);

            this._fileInfo.MoveTo(newFilePath);

            // Rename auxiliary files.
            var newCacheFolderPath = this._fileSystem.GetCacheFolderPath(this);
            var newMarkupFolderPath = this._fileSystem.GetMarkupPath(this);
            RenameAuxiliaryFolder(cacheFolderPath, newCacheFolderPath);
            RenameAuxiliaryFolder(markupFolderPath, newMarkupFolderPath);

            // Rewrites the record from the moved FileInfo, so it holds the new name and path.
            this.SaveFileInfo();
        }

        /// <summary>
        /// A status passed in by the caller keeps any other fields it has, but its Name, Date, Path
        /// and Size are overwritten here. A null record path skips the save without any error.
        /// </summary>
        public void SaveFileInfo(FileStatus fileStatus = null)
        {
            var fileInfoPath = this._fileSystem.GetFileInfoPath(this);
            if (fileInfoPath == null)
            {
                return;
            }

            if (fileStatus == null)
            {
                fileStatus = new FileStatus();
            }

            fileStatus.Name = this._fileInfo.Name;
            // UTC is stored so that the comparison in IsNewFileInfo, which also uses UTC, is not
            // affected by a change of time zone.
            fileStatus.Date = this._fileInfo.LastWriteTimeUtc;
            fileStatus.Path = this._fileInfo.FullName;
            fileStatus.Size = this._fileInfo.Length;

            CommonHelper.SaveXml(fileInfoPath, fileStatus);
        }

        public FileStatus GetFileInfo()
        {
            var fileInfoPath = this._fileSystem.GetFileInfoPath(this);
            return CommonHelper.LoadXml(fileInfoPath, typeof(FileStatus)) as FileStatus;
        }

        public void RemoveFileInfo()
        {
            var fileInfoPath = this._fileSystem.GetFileInfoPath(this);
            if (fileInfoPath == null)
            {
                return;
            }

            File.Delete(fileInfoPath);
        }

        public void SavePunchlistDB(object obj)
        {
            // The database path comes from the file system and not from this file, so every file
            // of the same file system reads and writes one shared store.
            var punchlistDBFilePath = this._fileSystem.GetPunchlistDBPath();
            if (punchlistDBFilePath == null)
            {
                return;
            }

            // The workspace folder is created before writing, because the XML save writes to a
            // path inside it.
            CommonHelper.CreatePathIfNeeded(this.WorkspaceFolderPath);
            CommonHelper.SaveXml(punchlistDBFilePath, obj);
        }

        public object LoadPunchlistDB(Type type)
        {
            var punchlistDBFilePath = this._fileSystem.GetPunchlistDBPath();
            if (punchlistDBFilePath == null || !File.Exists(punchlistDBFilePath))
            {
                return null;
            }

            return CommonHelper.LoadXml(punchlistDBFilePath, type);
        }

        public void SaveMarkup(object obj, string name)
        {
            // Each markup is stored under its own name below the file's "User" markup data folder,
            // so different names give separate XML files.
            var markupPath = this._fileSystem.GetMarkupPath(this, "User", name);
            if (markupPath == null)
            {
                return;
            }

            // Creates the "User" markup data folder before the save writes into it.
            CommonHelper.CreatePathIfNeeded(this.MarkupDataPath);
            CommonHelper.SaveXml(markupPath, obj);
        }

        public object LoadMarkup(Type type, string name)
        {
            var markupPath = this._fileSystem.GetMarkupPath(this, "User", name);
            // A missing markup returns null instead of throwing, so callers must handle null.
            if (markupPath == null || !File.Exists(markupPath))
            {
                return null;
            }

            return CommonHelper.LoadXml(markupPath, type);
        }

        /// <summary>
        /// Versioning: get version from the specified Markup XML file.
        /// </summary>
        public string LoadMarkupVersion(string name)
        {
            var markupPath = this._fileSystem.GetMarkupPath(this, "User", name);
            if (markupPath == null || !File.Exists(markupPath))
            {
                return null;
            }

            // Reads only the version from the XML, without loading the whole markup object.
            return CommonHelper.LoadVersion(markupPath);
        }

        /// <summary>
        /// Replaces newFolder with a full recursive copy of folder. If the source folder is missing
        /// or either path is empty, the destination is left alone.
        /// </summary>
        private static void CopyAuxiliaryFolder(string folder, string newFolder)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(newFolder))
            {
                return;
            }

            if (!System.IO.Directory.Exists(folder))
            {
                return;
            }

            // Anything already in the destination is removed first, so the result holds only what
            // the source has.
            if (System.IO.Directory.Exists(newFolder))
            {
                System.IO.Directory.Delete(newFolder, true);
            }

            System.IO.Directory.CreateDirectory(newFolder);

            // Copy files.
            var files = System.IO.Directory.GetFiles(folder);
            foreach (var file in files)
            {
                var fileName = System.IO.Path.GetFileName(file);
                if (fileName == null)
                {
                    continue;
                }

                var newFile = System.IO.Path.Combine(newFolder, fileName);
                // Overwrite is true here, even though the destination folder was just recreated
                // empty.
                File.Copy(file, newFile, true);
            }

            // Copy sub folders recursively.
            var directories = System.IO.Directory.GetDirectories(folder);
            foreach (var directory in directories)
            {
                var directoryName = System.IO.Path.GetFileName(directory);
                if (directoryName == null)
                {
                    continue;
                }

                // Recurses one level down for each subfolder, so the whole tree is copied.
                CopyAuxiliaryFolder(System.IO.Path.Combine(folder, directoryName), System.IO.Path.Combine(newFolder, directoryName));
            }
        }

        private static void RenameAuxiliaryFolder(string folder, string newFolder)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(newFolder))
            {
                return;
            }

            if (!System.IO.Directory.Exists(folder))
            {
                return;
            }

            // An existing folder at the new name is deleted first, because a directory move fails
            // when the target already exists.
            if (System.IO.Directory.Exists(newFolder))
            {
                System.IO.Directory.Delete(newFolder, true);
            }

            var directoryInfo = new DirectoryInfo(folder);
            directoryInfo.MoveTo(newFolder);
        }
    }
}
