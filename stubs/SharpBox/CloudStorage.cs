// Stand-in for SharpBox's AppLimit.CloudComputing.SharpBox.CloudStorage: a folder of this machine serves as
// each provider's remote storage, <RootFolder>/<Provider>/ with Provider Dropbox, Box.Net or FTP (chosen by
// the configuration type).
//
// Stand-in-only setting: CloudStorage.RootFolder, the cloud root folder (<device>/cloud), set by stubs/Device
// at start (tests point it at a temporary folder). A provider's folder is created on first use. What the
// provider's server keeps (the access tokens it issued at sign-in, the listings behind change cursors) lives
// beside its storage in <RootFolder>/<Provider>.server/.
using System;
using System.IO;
using System.Linq;
using System.Text;
using AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox;

namespace AppLimit.CloudComputing.SharpBox
{
    public class CloudStorage
    {
        /// <summary>
        /// Stand-in only: the folder whose subfolders serve as the providers' remote storage.
        /// </summary>
        public static string RootFolder { get; set; }

        public CloudStorageProvider Provider { get; private set; }

        public bool IsOpened { get; private set; }

        private CloudStorageProvider OpenedProvider
        {
            get
            {
                if (!IsOpened)
                {
                    throw new InvalidOperationException("The cloud storage is not opened.");
                }

                return Provider;
            }
        }

        public void SetProviderByConfigurationTypeName(string configurationTypeName)
        {
            Provider = CloudStorageProvider.Create(configurationTypeName);
        }

        /// <summary>
        /// Connects with a token the provider issued (or, where the provider takes them, credentials);
        /// any other token is refused with <see cref="UnauthorizedAccessException"/>.
        /// </summary>
        public void Open(ICloudStorageConfiguration configuration, ICloudStorageAccessToken token)
        {
            if (Provider == null)
            {
                SetProviderByConfigurationTypeName(configuration.GetType().FullName);
            }

            Provider.Authorize(token);
            IsOpened = true;
        }

        public void Close()
        {
            IsOpened = false;
        }

        public ICloudDirectoryEntry GetRoot()
        {
            return GetFolder("/");
        }

        public ICloudDirectoryEntry GetFolder(string path)
        {
            return GetFolder(path, null);
        }

        /// <summary>
        /// A path starting with "/" is taken from the root, any other from the parent (the root when null).
        /// The folder comes back listed; a missing folder throws <see cref="DirectoryNotFoundException"/>.
        /// </summary>
        public ICloudDirectoryEntry GetFolder(string path, ICloudDirectoryEntry parent)
        {
            var remotePath = path.StartsWith("/", StringComparison.Ordinal)
                ? path
                : CloudFileEntry.Combine(CloudFileEntry.PathOf(parent), path);

            var folder = OpenedProvider.GetFolder(remotePath);
            folder.Refresh();
            return folder;
        }

        /// <summary>
        /// Stores the file in the target folder under the given name, replacing a file of that name; a
        /// target folder that does not exist throws <see cref="DirectoryNotFoundException"/>.
        /// </summary>
        public ICloudFileSystemEntry UploadFile(string filePath, ICloudDirectoryEntry targetContainer, string targetFileName,
            FileOperationProgressChanged delegateProgress)
        {
            var provider = OpenedProvider;
            var remotePath = CloudFileEntry.Combine(CloudFileEntry.PathOf(targetContainer), targetFileName);
            var localPath = provider.GetLocalPath(remotePath);

            using (var source = File.OpenRead(filePath))
            using (var target = new FileStream(localPath, FileMode.Create, FileAccess.Write))
            {
                CloudFileEntry.Copy(this, source, target, source.Length, delegateProgress);
            }

            return new CloudFileEntry(provider, remotePath, new FileInfo(localPath)) { Parent = targetContainer };
        }

        /// <summary>
        /// The changes since the listing a cursor stands for (with no cursor, every entry), as a
        /// <see cref="DropBoxHistory"/> whose cursor stands for the listing now.
        /// </summary>
        public object GetChanges(string cursor)
        {
            return OpenedProvider.GetChanges(cursor);
        }

        public void SerializeSecurityTokenToStream(ICloudStorageAccessToken token, Stream targetStream)
        {
            var credentials = token as GenericNetworkCredentials;
            var lines = credentials != null
                ? new[] { "Credentials", credentials.Url, credentials.UserName, credentials.Password }
                : new[] { "OAuth", ((OAuthToken) token).Provider, ((OAuthToken) token).Value };

            using (var writer = new StreamWriter(targetStream, new UTF8Encoding(false), 1024, true))
            {
                foreach (var line in lines)
                {
                    writer.WriteLine(line ?? string.Empty);
                }
            }
        }

        public ICloudStorageAccessToken DeserializeSecurityTokenEx(string fileName)
        {
            var lines = File.ReadAllLines(fileName).Select(l => l.Length == 0 ? null : l).ToArray();
            switch (lines[0])
            {
                case "Credentials":
                    return new GenericNetworkCredentials { Url = lines[1], UserName = lines[2], Password = lines[3] };
                case "OAuth":
                    return new OAuthToken(lines[1], lines[2]);
                default:
                    throw new InvalidDataException("No security token in " + fileName + ".");
            }
        }
    }
}
