// Stand-in for SharpBox's storage providers and access tokens: a provider serves the folder
// <CloudStorage.RootFolder>/<Name>/, issues access tokens at sign-in and answers listings and change
// requests from that folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppLimit.CloudComputing.SharpBox.Logging;
using AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet;
using AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox;
using AppLimit.CloudComputing.SharpBox.StorageProvider.FTP;

namespace AppLimit.CloudComputing.SharpBox
{
    public interface ICloudStorageConfiguration
    {
    }

    public interface ICloudStorageAccessToken
    {
    }

    /// <summary>
    /// A user name and password (FTP, Box.Net); the server address travels with them.
    /// </summary>
    public class GenericNetworkCredentials : ICloudStorageAccessToken
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Url { get; set; }

        public Uri ServerUrl { get; set; }
    }

    /// <summary>
    /// An access token a provider issued at sign-in.
    /// </summary>
    internal class OAuthToken : ICloudStorageAccessToken
    {
        internal OAuthToken(string provider, string value)
        {
            Provider = provider;
            Value = value;
        }

        internal string Provider { get; private set; }

        internal string Value { get; private set; }
    }

    public abstract class CloudStorageProvider
    {
        /// <summary>
        /// The provider's name, which is also its storage folder's name and its entries' cloud type.
        /// </summary>
        internal abstract string Name { get; }

        /// <summary>
        /// Whether the provider signs in with a user name and password as well as with the tokens it issues.
        /// </summary>
        internal abstract bool TakesCredentials { get; }

        internal string StorageFolder
        {
            get { return Path.Combine(CloudStorage.RootFolder, Name); }
        }

        internal ServerLog Log
        {
            get { return new ServerLog(Path.Combine(CloudStorage.RootFolder, Name + ".server")); }
        }

        internal static CloudStorageProvider Create(string configurationTypeName)
        {
            if (configurationTypeName == typeof(DropBoxConfiguration).FullName)
            {
                return new DropBoxStorageProvider();
            }

            if (configurationTypeName == typeof(BoxNetConfiguration).FullName)
            {
                return new BoxNetStorageProvider();
            }

            if (configurationTypeName == typeof(FtpConfiguration).FullName)
            {
                return new FtpStorageProvider();
            }

            throw new ArgumentException("No storage provider for the configuration " + configurationTypeName + ".");
        }

        /// <summary>
        /// Accepts a token this provider issued, or credentials with a user name where the provider takes
        /// them (sign-in accepts any password).
        /// </summary>
        internal void Authorize(ICloudStorageAccessToken token)
        {
            var credentials = token as GenericNetworkCredentials;
            var issued = token as OAuthToken;
            var accepted = credentials != null
                ? TakesCredentials && !string.IsNullOrEmpty(credentials.UserName)
                : issued != null && issued.Provider == Name && Log.HasToken(issued.Value);

            if (!accepted)
            {
                throw new UnauthorizedAccessException(Name + " refused the access token.");
            }

            Directory.CreateDirectory(StorageFolder);
        }

        internal OAuthToken IssueToken()
        {
            var token = new OAuthToken(Name, NewSecret());
            Log.AddToken(token.Value);
            return token;
        }

        internal static string NewSecret()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The sign-in page's address. Following it, the user agrees at once: its redirect_uri parameter is
        /// the callback address the browser goes on to, in full.
        /// </summary>
        internal string GetAuthorizationUrl(string query, string callback)
        {
            var page = new Uri(Path.Combine(CloudStorage.RootFolder, Name + ".server", "authorize")).AbsoluteUri;
            return page + "?" + query + "&redirect_uri=" + Uri.EscapeDataString(callback);
        }

        internal string GetLocalPath(string remotePath)
        {
            return Path.Combine(StorageFolder, remotePath.Trim('/').Replace('/', Path.DirectorySeparatorChar));
        }

        internal CloudDirectoryEntry GetFolder(string remotePath)
        {
            var folder = new CloudDirectoryEntry(this, "/", new DirectoryInfo(StorageFolder));
            foreach (var name in remotePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var path = CloudFileEntry.Combine(folder.RemotePath, name);
                var info = new DirectoryInfo(GetLocalPath(path));
                if (!info.Exists)
                {
                    throw new DirectoryNotFoundException("No folder " + remotePath + " in " + Name + ".");
                }

                folder = new CloudDirectoryEntry(this, path, info) { Parent = folder };
            }

            return folder;
        }

        internal List<CloudFileEntry> List(CloudDirectoryEntry folder)
        {
            return new DirectoryInfo(GetLocalPath(folder.RemotePath))
                .GetFileSystemInfos()
                .OrderBy(i => i.Name, StringComparer.Ordinal)
                .Select(i => i is DirectoryInfo
                    ? new CloudDirectoryEntry(this, CloudFileEntry.Combine(folder.RemotePath, i.Name), (DirectoryInfo) i)
                    : new CloudFileEntry(this, CloudFileEntry.Combine(folder.RemotePath, i.Name), i))
                .Select(e =>
                {
                    e.Parent = folder;
                    return e;
                })
                .ToList();
        }

        /// <summary>
        /// Compares the storage now with the listing the cursor stands for: entries added or changed come
        /// with their metadata, removed ones without. Paths are lower-cased, as the delta feed gives them.
        /// </summary>
        internal DropBoxHistory GetChanges(string cursor)
        {
            var entries = new Dictionary<string, CloudFileEntry>();
            AddTree(GetFolder("/"), entries);
            var listing = entries.ToDictionary(e => e.Key,
                e => e.Value is CloudDirectoryEntry ? "folder" : e.Value.Modified.Ticks + " " + e.Value.Length);

            var previous = string.IsNullOrEmpty(cursor) ? new Dictionary<string, string>() : Log.ReadListing(cursor);
            var changes = listing
                .Where(e => !previous.ContainsKey(e.Key) || previous[e.Key] != e.Value)
                .Select(e => new DropBoxHistoryChange(e.Key.ToLowerInvariant(), entries[e.Key]))
                .Concat(previous.Keys
                    .Where(p => !listing.ContainsKey(p))
                    .Select(p => new DropBoxHistoryChange(p.ToLowerInvariant(), null)))
                .ToList();

            return new DropBoxHistory(changes, Log.WriteListing(listing), false);
        }

        private static void AddTree(CloudDirectoryEntry folder, Dictionary<string, CloudFileEntry> entries)
        {
            foreach (var entry in folder.Children)
            {
                entries.Add(entry.RemotePath, entry);
                if (entry is CloudDirectoryEntry)
                {
                    AddTree((CloudDirectoryEntry) entry, entries);
                }
            }
        }
    }
}
