/*
 * Represents a directory pairing a local directory with a SharpBox directory entry. Lookups and
 * listings first ask the owning file system to refresh _currentItems when it is connected, then
 * search that list; when disconnected the last fetched list is reused. A directory whose parent is
 * a LocalDirectory is the root, which changes how Directory, RemoteDirectory and RemotePath are
 * formed. Uploads are delegated to the file system with this directory as target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AppLimit.CloudComputing.SharpBox;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public sealed class CloudDirectory : CloudFileSystemItem<LocalDirectory, ICloudDirectoryEntry>, IDirectory
    {
        readonly CloudFileSystemBase _fileSystem;
        readonly IDirectory _parentDirectory;

        /// <summary>
        /// Filled in place by _fileSystem.Refresh and reused between calls; empty until the first
        /// refresh while connected.
        /// </summary>
        List<ICloudFileSystemItem> _currentItems = new List<ICloudFileSystemItem>();

        internal CloudDirectory(CloudFileSystemBase fileSystem, LocalDirectory localDirectory, ICloudDirectoryEntry cloudDirectory, [CanBeNull] IDirectory parentDirectory)
            : base(fileSystem, parentDirectory, localDirectory, cloudDirectory)
        {
            _fileSystem = fileSystem;
            _parentDirectory = parentDirectory;
        }

        public override string Directory
        {
            get
            {
                // The root reports its local directory; any other directory reports its parent's
                // path, or empty when it has no parent.
                if (IsRoot)
                    return LocalItem.Directory;
                return (Parent == null) ? string.Empty : Parent.Path;
            }
        }

        public override long Length
        {
            get
            {
                return 0;
            }
        }

        public bool IsRoot
        {
            get
            {
                // Root means the parent is the local directory itself rather than another cloud
                // directory.
                return _parentDirectory is LocalDirectory;
            }
        }

        public override string RemoteDirectory
        {
            get
            {
                // The root is always "/"; any other directory gets the base value plus a trailing
                // slash.
                return IsRoot ? "/" : base.RemoteDirectory + "/";
            }
        }

        public override string RemotePath
        {
            get
            {
                return IsRoot ? "/" : base.RemotePath + "/";
            }
        }

        public IDirectory CreateDirectory(string directoryName)
        {
            throw new NotImplementedException();
        }

        public override void Delete()
        {
            throw new NotImplementedException();
        }

        public IDirectory GetDirectory(string subdirectoryName)
        {
            RefreshCurrentItems();
            // Names are matched with the file system's AreEqualNames; returns null when no
            // subdirectory matches.
            return _currentItems.OfType<IDirectory>().FirstOrDefault(i => _fileSystem.AreEqualNames(i.Name, subdirectoryName));
        }

        public IFile GetFile(string fileName)
        {
            RefreshCurrentItems();
            return _currentItems.OfType<IFile>().FirstOrDefault(i => _fileSystem.AreEqualNames(i.Name, fileName));
        }

        public IEnumerable<IFileSystemItem> GetItems()
        {
            RefreshCurrentItems();
            var result = new List<IFileSystemItem>();
            // Each item is cast, so an item that is not an IFileSystemItem throws
            // InvalidCastException.
            foreach (var i in _currentItems)
                result.Add((IFileSystemItem)i);
            return result;
        }

        public string GetUniqueDirectoryName(string directoryName)
        {
            // You should not have "unique" file names on cloud file systems
            return LocalItem.GetUniqueDirectoryName(directoryName);
        }

        /// <summary>
        /// Example with suffix "_copy": "plan.pdf" is returned if free, else "plan_copy.pdf", else
        /// "plan_copy (2).pdf", "plan_copy (3).pdf" and so on until no file matches.
        /// </summary>
        public string GetUniqueFileName(string fileName, string fileNameSuffix)
        {
            RefreshCurrentItems();

            Func<string, IFile> getFile = name =>
            {
                // Only files are checked, using lower-case invariant comparison rather than
                // AreEqualNames.
                return _currentItems.OfType<IFile>().FirstOrDefault(f => f.Name.ToLowerInvariant() == name.ToLowerInvariant());
            };

            if (getFile(fileName) == null)
                return fileName;

            var extension = System.IO.Path.GetExtension(fileName);
            var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);

            var name = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", fileNameWithoutExtension, fileNameSuffix, extension);
            if (getFile(name) == null)
                return name;

            int i = 2;
            do
            {
                name = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2}){3}", fileNameWithoutExtension, fileNameSuffix, i, extension);
                i++;
            } while (getFile(name) != null);

            return name;
        }

        public bool IsParentOf(IFileSystemItem fileSystemItem)
        {
            // Walks up the parent chain by reference; an item is not its own parent, so passing
            // this returns false.
            var parent = fileSystemItem.Parent;
            while (parent != null)
            {
                if (parent == this)
                    return true;
                parent = parent.Parent;
            }
            return false;
        }

        public override void Rename(string newName)
        {
            throw new NotImplementedException();
        }

        void RefreshCurrentItems()
        {
            if (_currentItems == null)
            {
                _currentItems = new List<ICloudFileSystemItem>();
            }

            // When disconnected the list is left as is, so callers see the last known contents.
            if (_fileSystem.IsConnected)
                _fileSystem.Refresh(this, _currentItems);
        }

        [CanBeNull]
        public ICloudFileTransferProcess Upload([NotNull] string sourceFileName, [CanBeNull] string targetFileName, bool overwrite)
        {
            // The file system may return null, as the annotation allows.
            return _fileSystem.Upload(sourceFileName, this, targetFileName, overwrite);
        }
    }
}
