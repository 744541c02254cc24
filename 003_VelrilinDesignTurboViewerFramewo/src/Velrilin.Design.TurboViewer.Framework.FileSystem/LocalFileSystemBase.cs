using System.Collections.Generic;
using System.IO;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    /// <summary>
    /// The device storage: a root folder, the items in its folders and the places of the side
    /// folders (cache, markup, workspace) that the derived class lays out.
    /// </summary>
    public abstract class LocalFileSystemBase : FileSystemBase
    {
        private static LocalFileSystemBase _instance;

        protected LocalFileSystemBase(bool isCaseSensitive)
            : base(isCaseSensitive)
        {
        }

        #region Properties

        public override IDirectory RootDirectory
        {
            get { return new LocalDirectory(this, new DirectoryInfo(RootPath)); }
        }

        protected internal abstract string RootPath { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the file system that was initialized last.
        /// </summary>
        public static LocalFileSystemBase GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Creates the root folder if it is missing and makes this file system the one that
        /// GetInstance returns.
        /// </summary>
        public void Initialize()
        {
            Directory.CreateDirectory(RootPath);
            _instance = this;
        }

        public abstract string GetCacheFolderPath(string filePath);

        public abstract string GetRawSpsFolderPath();

        public abstract string GetSpsPatternsFolderPath();

        public abstract string GetWebBannerFolderPath();

        /// <summary>
        /// Lists the folder's files and subfolders. Items of the previous listing (kept in
        /// currentItems) that still exist are refreshed and returned again, and currentItems then
        /// holds the new listing.
        /// </summary>
        protected internal IEnumerable<IFileSystemItem> GetDirectoryEntries(DirectoryInfo directoryInfo, List<IFileSystemItem> currentItems)
        {
            var previousItems = new Dictionary<string, IFileSystemItem>();
            foreach (var item in currentItems)
            {
                previousItems[item.Path] = item;
            }

            var entries = new List<IFileSystemItem>();
            foreach (var info in directoryInfo.EnumerateFileSystemInfos())
            {
                IFileSystemItem item;
                var subdirectoryInfo = info as DirectoryInfo;
                if (previousItems.TryGetValue(info.FullName, out item) && (item is IDirectory) == (subdirectoryInfo != null))
                {
                    item.Refresh();
                }
                else if (subdirectoryInfo != null)
                {
                    item = new LocalDirectory(this, subdirectoryInfo);
                }
                else
                {
                    item = new LocalFile(this, (FileInfo)info);
                }

                entries.Add(item);
            }

            currentItems.Clear();
            currentItems.AddRange(entries);
            return entries;
        }

        protected internal abstract string GetCacheConvertFilePath(IFile file);

        protected internal abstract string GetCacheFolderPath(LocalDirectory directory);

        protected internal abstract string GetCacheFolderPath(IFile file);

        protected internal abstract string GetContactsListPath();

        protected internal abstract string GetFileInfoPath(LocalFile file);

        protected internal abstract string GetMarkupDataPath(IFile file, string user);

        protected internal abstract string GetMarkupFolderPath(LocalDirectory directory);

        protected internal abstract string GetMarkupPath(IFile file);

        protected internal abstract string GetMarkupPath(LocalFile file, string user, string name);

        protected internal abstract string GetPreviewImagePath(IFile file);

        protected internal abstract string GetPunchlistDBPath();

        protected internal abstract string GetSnapshotImagePath(IFile file);

        protected internal abstract string GetThumbnailImagePath(IFile file);

        protected internal abstract string GetWorkspaceFolderPath();

        #endregion
    }
}
