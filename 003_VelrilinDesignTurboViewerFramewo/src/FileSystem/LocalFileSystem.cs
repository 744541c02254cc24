/*
 * Maps the local file system onto paths under a root folder, TurboViewer inside the external
 * storage directory. The constructor stores that root in the static CurrentFolder, so every
 * instance shares it. Fixed folders and files, such as workspace, system, fonts, inbox and web
 * banner, sit directly under the root. Cache and markup data copy the item's directory tree: the
 * directory without its first character goes under .Cache or .Markup, then a per-file folder named
 * after the file plus that folder name, then the data file. For example, with directory "/docs"
 * and file "a.dwg", the thumbnail is root/.Cache/docs/a.dwg.Cache/thumb.png.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public class LocalFileSystem : LocalFileSystemBase
    {
        #region Constants

        private const string _cacheFolderName = ".Cache";
        private const string _contactsListFileName = "contactsList.xml";
        private const string _markupFolderName = ".Markup";
        private const string _punchlistDbFileName = "punchlistDB.xml";
        private const string _rawSpsFolderName = ".RawSpsPatterns";
        private const string _spsPatternsFolderName = ".SpsPatterns";
        private const string _systemFolderName = ".System";
        private const string _inboxFolderName = "Inbox";
        private const string _tvFontsFolderName = ".TV_Fonts";
        private const string _webBannerFolderName = ".WebBanner";
        private const string _workspaceFolderName = ".Workspace";

        #endregion Constants

        public LocalFileSystem()
            : base(true)
        {
            // Assigns the shared static root, so constructing another instance resets it for all.
            // AbsolutePathExternalStorageDirectory must be set before this, since Path.Combine
            // rejects null.
            CurrentFolder = Path.Combine(AbsolutePathExternalStorageDirectory, @"TurboViewer");
        }
        #region Properties

        public static string AbsolutePathExternalStorageDirectory { get; set; }
        public static string PicturesDirectory { get; set; }
        public static string CurrentFolder { get; set; }

        /// <summary>
        /// Always the same value as CurrentFolder and GetRootPath.
        /// </summary>
        protected internal override string RootPath
        {
            get { return CurrentFolder; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the path of temporary file cache folder that matches specified file.
        /// </summary>
        /// <param name="filePath">The file full name including directory and extension.</param>
        /// <returns>The absolute path of the cache folder corresponding to the specified file.</returns>
        public override string GetCacheFolderPath(string filePath)
        {
            // GetFileName returns an empty string for a path ending in a separator, so
            // "/data/docs/" takes the directory branch and becomes root/.Cache/data/docs/.
            string fileName = Path.GetFileName(filePath);

            if (!string.IsNullOrEmpty(fileName))
            {
                // Assuming that this is a file
                return GetCacheFolderPath(fileName, Path.GetDirectoryName(filePath));
            }

            // Otherwise assuming that this is a directory
            var directory = filePath.Substring(1);
            // A path with no file name is taken as a directory. As for files and LocalDirectory,
            // its absolute path without the leading separator is placed under the cache folder.
            return Path.Combine(CurrentFolder, _cacheFolderName, directory);
        }

        /// <summary>
        /// Gets the path of the SPS patterns raw folder.
        /// </summary>
        public override string GetRawSpsFolderPath()
        {
            return Path.Combine(CurrentFolder, _rawSpsFolderName);
        }

        public string GetRootPath()
        {
            return CurrentFolder;
        }

        /// <summary>
        /// Gets the path of the converted SPS patterns folder.
        /// </summary>
        public override string GetSpsPatternsFolderPath()
        {
            return Path.Combine(CurrentFolder, _spsPatternsFolderName);
        }

        public string GetSystemFolderPath()
        {
            return Path.Combine(CurrentFolder, _systemFolderName);
        }

        public string GetInboxFolderPath()
        {
            return Path.Combine(CurrentFolder, _inboxFolderName);
        }

        public string GetFontsFolderPath()
        {
            return Path.Combine(CurrentFolder, _tvFontsFolderName);
        }

        public override string GetWebBannerFolderPath()
        {
            return Path.Combine(CurrentFolder, _webBannerFolderName);
        }

        #endregion Methods

        #region Implemented methods

        protected internal override string GetCacheConvertFilePath(IFile file)
        {
            // The converted file is named after the source without its extension, e.g. "plan.pdf"
            // gives ".../plan.pdf.Cache/plan.dwg"; null when the file has no directory.
            return GetCacheFile(file, string.Format("{0}.dwg", Path.GetFileNameWithoutExtension(file.Name)));
        }

        protected internal override string GetCacheFolderPath(LocalDirectory directory)
        {
            // A directory whose own Directory is null gets no cache folder, and callers receive
            // null.
            if (directory.Directory == null)
            {
                return null;
            }

            // As for files, the absolute path without its leading separator, so Path.Combine keeps the prefix.
            var name = directory.Path.Substring(1);
            return Path.Combine(CurrentFolder, _cacheFolderName, name);
        }

        protected internal override string GetCacheFolderPath(IFile file)
        {
            return GetCacheFolderPath(file.Name, file.Directory);
        }

        protected internal override string GetContactsListPath()
        {
            // Uses RootPath, which resolves to the same folder as CurrentFolder.
            return Path.Combine(RootPath, _workspaceFolderName, _contactsListFileName);
        }

        protected internal override string GetFileInfoPath(LocalFile file)
        {
            return GetCacheFile(file, "file_info.txt");
        }

        protected internal override string GetMarkupDataPath(IFile file, string user)
        {
            return GetMarkupFile(file, user, "markup.files");
        }

        protected internal override string GetMarkupFolderPath(LocalDirectory directory)
        {
            // Same rule as for the cache folder: null when the directory's own Directory is null.
            if (directory.Directory == null)
            {
                return null;
            }

            var name = directory.Path.Substring(1);
            return Path.Combine(CurrentFolder, _markupFolderName, name);
        }

        protected internal override string GetMarkupPath(IFile file)
        {
            return GetMarkupFolderPath(file.Name, file.Directory);
        }

        protected internal override string GetMarkupPath(LocalFile file, string user, string name)
        {
            // An empty or null name falls back to "markup.xml"; a name "rev2" gives ".../rev2.xml"
            // inside the user's folder.
            return GetMarkupFile(file, user, string.Format("{0}.xml", string.IsNullOrEmpty(name) ? "markup" : name));
        }

        protected internal override string GetPreviewImagePath(IFile file)
        {
            return GetCacheFile(file, "preview.png");
        }

        protected internal override string GetPunchlistDBPath()
        {

            return Path.Combine(CurrentFolder, _workspaceFolderName, _punchlistDbFileName);
        }

        protected internal override string GetSnapshotImagePath(IFile file)
        {
            return GetCacheFile(file, "snapshot.png");
        }

        protected internal override string GetThumbnailImagePath(IFile file)
        {
            return GetCacheFile(file, "thumb.png");
        }

        protected internal override string GetWorkspaceFolderPath()
        {
            return Path.Combine(CurrentFolder, _workspaceFolderName);
        }

        #endregion Implemented methods

        #region Utility methods

        private static string GetCacheFolderPath(string fileName, string directory)
        {
            return GetFolderPath(_cacheFolderName, fileName, directory);
        }

        private static string GetFolderPath(string name, string fileName, string directory)
        {
            // A null or empty directory yields null, which GetCacheFile and GetMarkupFile pass on
            // to their callers unchanged.
            if(string.IsNullOrEmpty(directory))
            {
                return null;
            }

            var currentPath = CurrentFolder;
            
            // Drops exactly one leading character, expected to be the separator: "/docs" becomes
            // "docs". Without this, Path.Combine would treat the rooted path as absolute and
            // discard the root and the folder name.
            var folder = directory.Substring(1);
            // For name ".Markup", file "a.dwg" and directory "/docs", this gives
            // root/.Markup/docs, and the next step adds "a.dwg.Markup".
            var cacheFolderPath = Path.Combine(currentPath, name, folder);

            // Add file directory
            cacheFolderPath = Path.Combine(cacheFolderPath, fileName + name);

            return cacheFolderPath;
        }

        private static string GetMarkupFolderPath(string fileName, string directory)
        {
            return GetFolderPath(_markupFolderName, fileName, directory);
        }

        private string GetCacheFile(IFile file, string cacheFileName)
        {
            // Goes through the IFile overload, which uses the file's Name and Directory, so every
            // per-file cache path shares one folder.
            var folder = GetCacheFolderPath(file);
            if (string.IsNullOrEmpty(folder))
            {
                return null;
            }

            folder = Path.Combine(folder, cacheFileName);
            return folder;
        }

        private string GetMarkupFile(IFileSystemItem file, string user, string markupFileName)
        {
            // The user name becomes a subfolder, e.g. ".../a.dwg.Markup/alice/markup.files", so
            // each user's markup is kept apart.
            var markupFolderPath = GetMarkupFolderPath(file.Name, file.Directory);

            if (!string.IsNullOrEmpty(markupFolderPath))
            {
                return Path.Combine(markupFolderPath, user, markupFileName);
            }

            return null;
        }
        #endregion Utility methods
    }
}
