// Stand-in for SharpBox's entry types (ICloudFileSystemEntry, ICloudDirectoryEntry, ICloudFileDataTransfer,
// nChildState, nTransferDirection, FileDataTransferEventArgs): the interfaces declare exactly what the app's
// cached entries implement, and the entries behind them are files and folders of a provider's storage folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AppLimit.CloudComputing.SharpBox
{
    public enum nChildState
    {
        HasChilds = 1,
        HasNoChilds = 2,
        HasNotEvaluated = 3
    }

    /// <summary>
    /// Only nDownload is defined here, while SharpBox's nTransferDirection also has nUpload.
    /// </summary>
    public enum nTransferDirection
    {
        nDownload
    }

    public class FileDataTransferEventArgs : EventArgs
    {
        internal FileDataTransferEventArgs(int percentageProgress)
        {
            PercentageProgress = percentageProgress;
        }

        public int PercentageProgress { get; private set; }
    }

    public delegate void FileOperationProgressChanged(object sender, FileDataTransferEventArgs e);

    public interface ICloudFileSystemEntry
    {
        string Name { get; }

        long Length { get; }

        DateTime Modified { get; }

        ICloudDirectoryEntry Parent { get; set; }

        Dictionary<string, object> Properties { get; }

        string GetPropertyValue(string key);

        ICloudFileDataTransfer GetDataTransferAccessor();
    }

    public interface ICloudDirectoryEntry : ICloudFileSystemEntry, IEnumerable<ICloudFileSystemEntry>
    {
        int Count { get; }

        nChildState HasChildrens { get; }

        ICloudFileSystemEntry GetChild(string name);

        ICloudFileSystemEntry GetChild(string name, bool bThrowException);

        ICloudFileSystemEntry GetChild(string name, bool bThrowException, bool refresh);

        ICloudFileSystemEntry GetChild(int idx);
    }

    public interface ICloudFileDataTransfer
    {
        void Transfer(Stream targetDataStream, nTransferDirection direction, FileOperationProgressChanged progressCallback,
            object progressContext);

        string GetShareLink();

        string GetCloudType();
    }

    /// <summary>
    /// A file of a provider's storage folder, named by its remote path ("/Plans/a.dwg").
    /// </summary>
    internal class CloudFileEntry : ICloudFileSystemEntry, ICloudFileDataTransfer
    {
        private const int _bufferSize = 64 * 1024;

        internal CloudFileEntry(CloudStorageProvider provider, string remotePath, FileSystemInfo info)
        {
            Provider = provider;
            RemotePath = remotePath;
            Name = remotePath == "/" ? "/" : remotePath.Substring(remotePath.LastIndexOf('/') + 1);
            Length = info is FileInfo ? ((FileInfo) info).Length : 0;
            Modified = info.LastWriteTime;
            Properties = new Dictionary<string, object> { { "path", remotePath } };
        }

        internal CloudStorageProvider Provider { get; private set; }

        internal string RemotePath { get; private set; }

        public string Name { get; private set; }

        public long Length { get; private set; }

        public DateTime Modified { get; private set; }

        public ICloudDirectoryEntry Parent { get; set; }

        public Dictionary<string, object> Properties { get; private set; }

        public string GetPropertyValue(string key)
        {
            object value;
            return Properties.TryGetValue(key, out value) ? value.ToString() : null;
        }

        public ICloudFileDataTransfer GetDataTransferAccessor()
        {
            return this;
        }

        /// <summary>
        /// Writes the stored file into the stream, reporting progress after each block.
        /// </summary>
        public void Transfer(Stream targetDataStream, nTransferDirection direction, FileOperationProgressChanged progressCallback,
            object progressContext)
        {
            // The direction argument is ignored, so this always copies the stored file into the
            // stream. In SharpBox, nUpload instead reads the stream and writes it to the cloud
            // file.
            using (var source = File.OpenRead(Provider.GetLocalPath(RemotePath)))
            {
                Copy(this, source, targetDataStream, source.Length, progressCallback);
            }
        }

        /// <summary>
        /// The stored file's address.
        /// </summary>
        public string GetShareLink()
        {
            return new Uri(Provider.GetLocalPath(RemotePath)).AbsoluteUri;
        }

        public string GetCloudType()
        {
            return Provider.Name;
        }

        internal static string Combine(string folderPath, string name)
        {
            return folderPath.TrimEnd('/') + "/" + name.Trim('/');
        }

        /// <summary>
        /// The remote path of any entry, the app's own cached entries included (by their names up the
        /// parent chain; an entry without a parent lies in the root).
        /// </summary>
        internal static string PathOf(ICloudFileSystemEntry entry)
        {
            if (entry == null || entry.Name == "/")
            {
                return "/";
            }

            var own = entry as CloudFileEntry;
            return own != null ? own.RemotePath : Combine(PathOf(entry.Parent), entry.Name);
        }

        internal static void Copy(object sender, Stream source, Stream target, long length, FileOperationProgressChanged progress)
        {
            var buffer = new byte[_bufferSize];
            long done = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                done += read;
                if (progress != null)
                {
                    progress(sender, new FileDataTransferEventArgs((int) (done * 100 / length)));
                }
            }
        }
    }

    /// <summary>
    /// A folder of a provider's storage folder; its children are listed on first use (until then
    /// <see cref="HasChildrens"/> is <see cref="nChildState.HasNotEvaluated"/>).
    /// </summary>
    internal class CloudDirectoryEntry : CloudFileEntry, ICloudDirectoryEntry
    {
        private List<CloudFileEntry> _children;

        internal CloudDirectoryEntry(CloudStorageProvider provider, string remotePath, DirectoryInfo info)
            : base(provider, remotePath, info)
        {
        }

        public int Count
        {
            get { return Children.Count; }
        }

        public nChildState HasChildrens
        {
            get
            {
                if (_children == null)
                {
                    return nChildState.HasNotEvaluated;
                }

                return _children.Count > 0 ? nChildState.HasChilds : nChildState.HasNoChilds;
            }
        }

        internal List<CloudFileEntry> Children
        {
            get
            {
                if (_children == null)
                {
                    Refresh();
                }

                return _children;
            }
        }

        public ICloudFileSystemEntry GetChild(string name)
        {
            return GetChild(name, false);
        }

        public ICloudFileSystemEntry GetChild(string name, bool bThrowException)
        {
            var child = Children.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (child == null && bThrowException)
            {
                throw new FileNotFoundException("No entry " + name + " in " + RemotePath + ".");
            }

            return child;
        }

        public ICloudFileSystemEntry GetChild(string name, bool bThrowException, bool refresh)
        {
            if (refresh)
            {
                Refresh();
            }

            return GetChild(name, bThrowException);
        }

        public ICloudFileSystemEntry GetChild(int idx)
        {
            return Children[idx];
        }

        public IEnumerator<ICloudFileSystemEntry> GetEnumerator()
        {
            return Children.Cast<ICloudFileSystemEntry>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Refresh()
        {
            _children = Provider.List(this);
        }
    }
}
