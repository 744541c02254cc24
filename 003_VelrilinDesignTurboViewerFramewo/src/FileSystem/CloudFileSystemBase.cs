/*
 * Mirrors a remote cloud folder tree onto a local folder and merges local and remote entries into
 * CloudDirectory and CloudFile items. Initialize loads a saved access token and creates the local
 * root. Refresh reconciles one directory's item list through UpdateCache, which lazily builds a
 * dictionary of cached remote entries keyed by lowercase path, seeds it from the entries.cache
 * file, and asks the storage again when a directory is unknown, unevaluated or stale. Storage
 * sessions are reused while under three minutes old, and upload events merge results into the
 * cache or mark it stale. SaveState writes the cache back, and Disconnect deletes the token and
 * cache files and drops all state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppLimit.CloudComputing.SharpBox;
using AppLimit.CloudComputing.SharpBox.StorageProvider;
using AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet;
using CSLib.Net.Annotations;
using ICSharpCode.SharpZipLib.Zip;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
   /// <summary>
   /// Base class for sync file types
   /// </summary>
   public abstract partial class CloudFileSystemBase : FileSystemBase
   {
      private readonly LocalFileSystemBase _localFileSystem;
      /// <summary>
      /// Subfolder under the local file system root. LocalRootPath combines it with _name.
      /// </summary>
      private readonly string _localPath;
      private readonly string _name;

      private CloudStorage _storage;
      private readonly bool _supportsIncrementalUpdates;
      /// <summary>
      /// Guards _entriesCache, because upload completion handlers change the cache outside Refresh.
      /// </summary>
      private readonly object _syncRoot = new object();
      /// <summary>
      /// Null while disconnected. IsConnected and OpenStorage depend on it, and
      /// CompleteAuthentication or LoadAccessToken set it.
      /// </summary>
      private ICloudStorageAccessToken _accessToken;
      /// <summary>
      /// Set each time OpenStorage opens a session and used for the three-minute reuse check.
      /// </summary>
      private DateTime _sessionOpenTime;
      /// <summary>
      /// Cache for remote entries
      /// </summary>
      [CanBeNull]
      private Dictionary<string, CachedCloudFileInfo> _entriesCache;
      /// <summary>
      /// Written first into entries.cache by SaveState and read back by LoadState. It is reset by
      /// Disconnect and by an unreadable cache file.
      /// </summary>
      private string _historyCursor;

      /// <summary>
      /// Null until Initialize runs.
      /// </summary>
      private CloudDirectory _rootDirectory;

      protected abstract ICloudStorageConfiguration Configuration { get; }          

      protected abstract CloudFileSystemChanges GetRemoteChanges( ref string historyCursor );

      /// <summary>
      /// base(false) makes AreEqualNames case-insensitive for every cloud file system.
      /// </summary>
      protected CloudFileSystemBase( LocalFileSystemBase localFileSystem, string name, string localPath, bool supportsIncrementalUpdates )
         : base(false)
      {
         _localFileSystem = localFileSystem;
         _name = name;
         _localPath = localPath;
         _supportsIncrementalUpdates = supportsIncrementalUpdates;

         Storage = new CloudStorage();
      }

      /// <summary>
      /// Gets a value indicating whether this instance is connected.
      /// </summary>
      /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
      public bool IsConnected
      {
         get { return BoxNetStorageProviderTools.IsValidAccessToken(_accessToken); }
      }

      [CanBeNull]
      public GenericNetworkCredentials GenericAccessToken
      {
         // Null when no token is held or the token is of another kind.
         get { return _accessToken as GenericNetworkCredentials; }
      }

      public override IDirectory RootDirectory
      {
          get
          {
              return _rootDirectory;
          }
      }

      protected internal LocalFileSystemBase LocalFileSystem
      {
         get { return _localFileSystem; }
      }

      [NotNull]
      protected internal string LocalRootPath
      {
         // For example, root "C:\Data", localPath "Cloud" and name "Box.Net" give
         // "C:\Data\Cloud\Box.Net".
         get { return Path.Combine(_localFileSystem.RootPath, _localPath, _name); }
      }		

      protected CloudStorage Storage
      {
         get { return _storage; }
         private set { _storage = value; }
      }

      /// <summary>
      /// Clears all credentials, caches and settings.
      /// </summary>
      public void Disconnect()
      {
         // The session is closed before the token and files it relies on are removed.
         CloseStorage();

         var tokenFileName = GetAccessTokenFileName();
         if (File.Exists(tokenFileName))
         {
            File.Delete(tokenFileName);
         }

         var cacheFilePath = GetCacheFilePath();
         if (File.Exists(cacheFilePath))
         {
            File.Delete(cacheFilePath);
         }

         // Taken because upload completions may be reading or adding cache entries at the same
         // moment.
         lock ( _syncRoot )
         {
            _entriesCache = null;
         }
         _historyCursor = null;

         // Clear the security token
         _accessToken = null;
      }

      // Perform local file system initialization
      public void Initialize()
      {
         // The result is ignored here, and callers learn the outcome through IsConnected.
         LoadAccessToken();

         if (!Directory.Exists(LocalRootPath) )
         {
            Directory.CreateDirectory(LocalRootPath);
         }

         // The root item starts with no cloud entry and the local file system root as its parent.
         // Its children appear only when Refresh is called on it.
         var localRoot = new LocalDirectory(_localFileSystem, new DirectoryInfo(LocalRootPath));

         _rootDirectory = new CloudDirectory(this, localRoot, null, _localFileSystem.RootDirectory);
      }

      public void SaveState()
      {
         // Nothing is written before the first Refresh or after Disconnect.
         if (_entriesCache == null)
         {
            return;
         }

         var cacheFile = GetCacheFilePath();
         FileStream fs = null;

         try
         {
            // The "/" entry is the root of the whole cached tree, so serializing it saves
            // everything. A missing key or failed cast falls into the catch, and no file is
            // written.
            var rootEntryInfo = (CachedCloudDirectoryInfo) _entriesCache["/"];

            fs = new FileStream(cacheFile, FileMode.Create, FileAccess.Write);

            using (var sw = new BinaryWriter(fs))
            {
               // The BinaryWriter now owns the stream and disposes it, so the local is cleared to
               // keep the catch from closing it a second time.
               fs = null;
               // The cursor goes first and an empty string replaces null. LoadState reads the same
               // order back.
               sw.Write(_historyCursor ?? string.Empty);
               rootEntryInfo.Serialize(sw);
            }
         }
         catch // cache is not needed, unless it's build correctly
         {
            if (fs != null)
            {
               fs.Close();
            }
         }
      }

      internal CloudFileTransferProcess Download( CloudFile file )
      {
         // Cached entries cannot transfer: the file's entry is taken from the opened storage.
         OpenStorage();
         // The file's cloud entry is replaced with one fetched from its parent folder in the live
         // session before the transfer starts.
         file.Update(Storage.GetFolder(file.Parent.RemotePath).GetChild(file.Name, true));
         var process = new CloudFileTransferProcess();
         process.Download(file);
         return process;
      }
            
      /// <summary>
      /// Reconciles currentItems in place against the local folder and the cached remote listing.
      /// Items found in neither are dropped and matched items are updated. Entries that exist only
      /// remotely or only locally are appended as new items. Names are matched case-insensitively
      /// by lowercasing, so "Photo.JPG" and "photo.jpg" pair up.
      /// </summary>
      internal void Refresh( CloudDirectory directory, List<ICloudFileSystemItem> currentItems )
      {
         CachedCloudDirectoryInfo directoryInfo;

         try
         {
            // The cache is read and changed under the lock that upload completions take.
            lock ( _syncRoot )
            {
               directoryInfo = UpdateCache(directory);
            }
         }
         catch (Exception ex )
         {
            // An authorization failure drops the token and cache files. The list is emptied so the
            // caller shows nothing, and the exception still propagates.
            if ( ex is UnauthorizedAccessException )
            {
               Disconnect();
            }

            currentItems.Clear();

            throw;
         }
         
         var localDirectoryEntries = directory.LocalItem == null
            ? new Dictionary<string, IFileSystemItem>()
            : directory.LocalItem.GetItems().ToDictionary(i => i.Name.ToLowerInvariant(), i => i);

         // If two remote children have names that differ only in case, ToDictionary throws an
         // ArgumentException.
         var remoteDirectoryEntries = directoryInfo.Children.ToDictionary(e => e.Name.ToLowerInvariant(), e => e);

         // check for existing items from the current item list
         // do not Update if both local and cloud items don't exist anymore
         foreach ( var currentItem in currentItems.ToList() )
         {
            // Refresh drops the item's local side if the file or folder has vanished from disk.
            currentItem.Refresh();
            var key = currentItem.Name.ToLowerInvariant();

            IFileSystemItem localEntry;
            localDirectoryEntries.TryGetValue(key, out localEntry);

            CachedCloudFileInfo cloudEntry;
            remoteDirectoryEntries.TryGetValue(key, out cloudEntry);

            // For example, a file deleted locally and also absent from the remote listing is
            // removed from the list, not updated.
            if ( localEntry == null && cloudEntry == null )
            {
               currentItems.Remove(currentItem);
            }
            else
            {
               var localDirectory = currentItem as CloudDirectory;
               if ( localDirectory != null )
               {
                  localDirectory.Update((LocalDirectory) localEntry, (ICloudDirectoryEntry) cloudEntry);
               }
               else
               {
                  ((CloudFile) currentItem).Update((LocalFile) localEntry, cloudEntry);
               }

               // Mark as processed - below we should remains only new items - which ones doesnt presented at all
               localDirectoryEntries.Remove(key);
               // Removing matched keys from both maps leaves only unmatched entries for the two
               // loops below.
               remoteDirectoryEntries.Remove(key);
            }
         }

         // Process cloud new entries
         foreach ( var newItem in remoteDirectoryEntries )
         {
            IFileSystemItem localItem;
            // A remote-only entry may still have a local file of the same name that was not in
            // currentItems, so the two are paired here.
            localDirectoryEntries.TryGetValue(newItem.Key, out localItem);

            var entry = newItem.Value;
            var dirEntry = entry as ICloudDirectoryEntry;
            if ( dirEntry != null )
            {
               currentItems.Add(new CloudDirectory(this, (LocalDirectory) localItem, dirEntry, directory));
            }
            else
            {
               currentItems.Add(
                  new CloudFile(this, (LocalFile) localItem, entry, directory));
            }
            // Removed here so the local-only loop does not create a second item for the same name.
            localDirectoryEntries.Remove(newItem.Key);
         }

         // Process remaining local-only entries
         foreach ( var newItem in localDirectoryEntries )
         {
            var entry = newItem.Value;

            var dir = entry as LocalDirectory;
            if ( dir != null )
            {
               currentItems.Add(new CloudDirectory(this, dir, null, directory));
            }
            else
            {
               currentItems.Add(
                  new CloudFile(this, (LocalFile) entry, null, directory));
            }
         }
      }

      /// <summary>
      /// Re-reads only the local side. The local file is looked up by name in the parent's local
      /// folder and set to null when that folder is absent or holds no match.
      /// </summary>
      internal void Refresh( CloudFile file )
      {
         var remoteDirectory = file.Parent;
         LocalFile localFile = null;
         if ( remoteDirectory.LocalItem != null )
         {
            localFile = remoteDirectory.LocalItem
               .GetItems()
               .OfType<LocalFile>()
               .FirstOrDefault(f => AreEqualNames(f.Name, file.Name));
         }

         file.Update(localFile);
      }

      [CanBeNull]
      internal ICloudFileTransferProcess Upload( [NotNull] string sourceFileName, [NotNull] CloudDirectory destinationDirectory
         , [CanBeNull] string targetFileName, bool overwrite )
      {
         // If the session cannot be opened, the method returns null instead of throwing, so
         // callers must check the result.
         try
         {
            OpenStorage();
         }
         catch
         {
            return null;
         }

         var process = new CloudFileTransferProcess();
         process.Upload(Storage, sourceFileName, destinationDirectory, targetFileName, overwrite);

         // Both handlers are detached in OnFileUploadProcessComplete, whichever event fires.
         process.Completed += OnFileUploadComplete;
         process.Failed += OnFileUploadFailed;

         return process;
      }

      private void OnFileUploadComplete( object sender, EventArgs e )
      {
         OnFileUploadProcessComplete(false, (CloudFileTransferProcess) sender);
      }

      private void OnFileUploadFailed( object sender, EventArgs e )
      {
         OnFileUploadProcessComplete(true, (CloudFileTransferProcess) sender);   
      }

      private void OnFileUploadProcessComplete( bool failed, CloudFileTransferProcess process )
      {
         process.Completed -= OnFileUploadComplete;
         process.Failed -= OnFileUploadFailed;

         if ( failed )
         {
            CachedCloudDirectoryInfo cachedDirectory;
            lock ( _syncRoot )
            {
               cachedDirectory = GetCachedDirectoryInfo(process.UploadPath);
            }

            if ( cachedDirectory != null )
            {
               // Mark the directory, so the next refresh will re-request it from server
               cachedDirectory.Age = TimeSpan.MaxValue;
            }
         }
         else
         {
            lock ( _syncRoot )
            {
               // The uploaded entry is added to or merged into the cache, so it shows up without
               // another remote request; after Disconnect there is no cache to add it to.
               if ( _entriesCache != null )
               {
                  CacheEntry(process.UploadPath, process.UploadedFile);
               }
            }
         }
      }

      /// <summary>
      /// A null token is ignored. On any failure the token is cleared and nothing is thrown, so the
      /// caller sees the result only through IsConnected.
      /// </summary>
      protected void CompleteAuthentication( ICloudStorageAccessToken accessToken )
      {
         if ( accessToken == null )
         {
            return;
         }

         try
         {
            // The token is assigned before Open so Open can use it. The catch resets it if opening
            // or saving fails.
            _accessToken = accessToken;

            var tokenToSerialize = accessToken;
            Storage.Open(Configuration, _accessToken);

            if ( accessToken is GenericNetworkCredentials )
            {
               var loginData = accessToken as GenericNetworkCredentials;
               // The saved copy keeps the URL and user name but leaves out the password.
               tokenToSerialize = new GenericNetworkCredentials { Url = loginData.Url, UserName = loginData.UserName, };
            }

            var localPath = GetCachePath();
            if ( !Directory.Exists(localPath) )
            {
               Directory.CreateDirectory(localPath);
            }

            var tokenFileName = GetAccessTokenFileName();
            using ( var fs = new FileStream(tokenFileName, FileMode.Create) )
            {
               Storage.SerializeSecurityTokenToStream(tokenToSerialize, fs);
            }
         }
         catch ( Exception )
         {
            _accessToken = null;
         }
      }     

      /// <summary>
      /// Builds the cache key for an entry under a parent key that ends in "/". A directory "trips"
      /// under "/photos/" gives "/photos/trips/", a file "A.jpg" gives "/photos/a.jpg", and the
      /// root directory named "/" stays "/". The trailing slash on directories lets RemoveFromCache
      /// find all descendants by prefix.
      /// </summary>
      private static string GetEntryCacheKey( string path, ICloudFileSystemEntry entry )
      {
         string key;
         if ( entry is ICloudDirectoryEntry )
         {
            if ( entry.Name == "/" )
            {
               // Special case for the root
               return entry.Name;
            }
            key = path + entry.Name + "/";
         }
         else
         {
            key = path + entry.Name;
         }

         return key.ToLowerInvariant();
      }

      /// <summary>
      /// Recursively registers a deserialized tree in a freshly created cache. It descends only
      /// into directories whose children were evaluated. File keys match GetEntryCacheKey's form.
      /// Dictionary.Add throws if a key repeats.
      /// </summary>
      private void BuildCache( string path, CachedCloudFileInfo info )
      {
         var dirInfo = info as CachedCloudDirectoryInfo;
         if ( dirInfo != null )
         {
            var key = GetEntryCacheKey(path, dirInfo);

            lock ( _syncRoot )
            {
               _entriesCache.Add(key.ToLowerInvariant(), dirInfo);
            }

            if ( dirInfo.HasChildrens == nChildState.HasChilds )
            {
               foreach ( ICloudFileSystemEntry entry in dirInfo )
               {
                  BuildCache(key, (CachedCloudFileInfo) entry);
               }
            }
         }
         else
         {
            var key = path + info.Name;
            lock ( _syncRoot )
            {
               _entriesCache.Add(key.ToLowerInvariant(), info);
            }
         }
      }

      /// <summary>
      /// Inserts or updates one remote entry and links a new entry to its parent's child list. For
      /// a directory whose children were listed, it resets its age and reconciles its children
      /// recursively. For example, if "/docs/" was cached with "a.txt" and "b.txt" and the listing
      /// now has "b.txt" and "c.txt", then "a.txt" is removed, "b.txt" is updated and "c.txt" is
      /// added. The cached object is returned.
      /// </summary>
      private CachedCloudFileInfo CacheEntry( string path, ICloudFileSystemEntry entry )
      {
         var key = GetEntryCacheKey(path, entry);
         var dirEntry = entry as ICloudDirectoryEntry;

         CachedCloudFileInfo info;
         if ( _entriesCache.TryGetValue(key, out info) )
         {
            info.Update(entry);
         }
         else
         {
            info = dirEntry != null
               ? (CachedCloudFileInfo) new CachedCloudDirectoryInfo(dirEntry)
               : new CachedCloudFileInfo(entry);
            lock ( _syncRoot )
            {
               _entriesCache.Add(key.ToLowerInvariant(), info);
            }

            CachedCloudFileInfo parent;
            // The parent is found under the path key, for example "/docs/" for "/docs/c.txt".
            if ( _entriesCache.TryGetValue(path.ToLowerInvariant(), out parent) )
            {
               ((CachedCloudDirectoryInfo) parent).AddChild(info);
            }
         }
         
         // Files and unlisted directories stop here, so their cached children, if any, stay as
         // they are.
         if ( dirEntry == null || dirEntry.HasChildrens == nChildState.HasNotEvaluated )
         {
            return info;
         }
            
         // Don't cache additional request for very recently requested items,
         // if it's not incremental update enabled storage
         var cachedDirEntry = (CachedCloudDirectoryInfo) info;
         // An age of zero marks the directory fresh for UpdateCache's five-minute test.
         cachedDirEntry.Age = TimeSpan.Zero;

         // Remove, what not presented in entry anymore
         var children = dirEntry.ToDictionary(e => e.Name.ToLowerInvariant(), e => e);
         foreach ( var cloudEntryInfo in cachedDirEntry.Children.ToList() )
         {
            if ( !children.ContainsKey(cloudEntryInfo.Name.ToLowerInvariant()) )
            {
               RemoveFromCache(key, cloudEntryInfo);
            }
         }

         // set/update new entries
         foreach ( var item in dirEntry )
         {
            CacheEntry(key, item);
         }

         return info; // return as from the current path context (we get directory)
      }

      private string GetAccessTokenFileName()
      {
         return Path.Combine(GetCachePath(), "access.token");
      }

      private string GetCachePath()
      {
         // The local file system decides where the cache folder for this local root lives. The
         // token and entries files go there.
         return LocalFileSystem.GetCacheFolderPath(LocalRootPath);
      }

      [CanBeNull]
      private CachedCloudDirectoryInfo GetCachedDirectoryInfo( string path )
      {
         if ( _entriesCache == null )
         {
            return null;
         }

         CachedCloudFileInfo cachedInfo;

         return _entriesCache.TryGetValue(path.ToLowerInvariant(), out cachedInfo)
            ? (CachedCloudDirectoryInfo) cachedInfo
            : null;
      }

      private bool LoadAccessToken()
      {
         // A token already in memory is kept, and the file is not read again.
         if ( _accessToken != null )
         {
            return true;
         }

         var tokenFileName = GetAccessTokenFileName();
         if ( !File.Exists(tokenFileName) )
         {
            return false;
         }

         try
         {
            // An unreadable or invalid token file leaves the instance disconnected and is not
            // deleted.
            _accessToken = Storage.DeserializeSecurityTokenEx(tokenFileName);
         }
         catch
         {
            _accessToken = null;
         }
         
         return _accessToken != null;
      }

      [CanBeNull]
      private CachedCloudDirectoryInfo LoadState()
      {
         // Returns the saved root tree, or null when the file is missing or cannot be read. In
         // that case the cache is rebuilt from remote requests.
         var cacheFile = GetCacheFilePath();
         if ( !File.Exists(cacheFile) )
         {
            return null;
         }

         FileStream fs = null;

         try
         {
            fs = new FileStream(cacheFile, FileMode.Open, FileAccess.Read);
            using ( var sr = new BinaryReader(fs) )
            {
               // As in SaveState, the reader now owns the stream.
               fs = null;

               _historyCursor = sr.ReadString();

               var entryInfo = new CachedCloudDirectoryInfo();
               entryInfo.Deserialize(sr);

               return entryInfo;
            }
         }
         catch // cache is not needed, unless it's build correctly
         {
            // The cursor is reset because it may have been read from a file whose tree then failed
            // to load.
            _historyCursor = null;

            if ( fs != null )
            {
               fs.Close();
            }
         }

         return null;
      }

      private string GetCacheFilePath()
      {
         return Path.Combine(GetCachePath(), "entries.cache");
      }

      private void OpenStorage()
      {
         // If we have already opened a session/storage and it is less than
         // 3 minutes old, then use it - otherwise close it and create a
         // new session
         if ( Storage.IsOpened )
         {
            // For example, a session opened two minutes ago is reused, while one opened three or
            // more minutes ago is closed and reopened.
            if ( ( DateTime.Now - _sessionOpenTime ).TotalMinutes < 3 )
            {
               return;
            }

            CloseStorage();
         }

         try
         {
            // Without a valid token no session is opened and no error is raised here.
            if ( IsConnected )
            {
               Storage.Open(Configuration, _accessToken);
               _sessionOpenTime = DateTime.Now;
            }
         }
         catch ( UnauthorizedAccessException )
         {
            // A rejected token wipes the token and cache files before the error propagates.
            Disconnect();
            throw;
         }
      }

      private void CloseStorage()
      {
         if ( !Storage.IsOpened )
         {
            return;
         }

         try
         {
            // Errors on close are ignored so that Disconnect and session renewal can continue.
            Storage.Close();
         }
         catch
         {
         }
      }

      /// <summary>
      /// Removes an entry and detaches it from its parent's child list. For a directory, every key
      /// that starts with its key is also removed, so dropping "/docs/" also drops "/docs/a.txt"
      /// and "/docs/sub/".
      /// </summary>
      private void RemoveFromCache( string path, CachedCloudFileInfo info )
      {
         var key = GetEntryCacheKey(path, info);

         lock ( _syncRoot )
         {
            _entriesCache.Remove(key);
         }

         CachedCloudFileInfo parent;
         if ( _entriesCache.TryGetValue(path.ToLowerInvariant(), out parent) )
         {
            ((CachedCloudDirectoryInfo) parent).RemoveChild(info);
         }
         
         if ( !( info is CachedCloudDirectoryInfo ) )
         {
            return;
         }

         // The keys are copied to a list first because the loop removes entries from the
         // dictionary.
         var childrenToRemove = _entriesCache.Keys.Where(k => k.StartsWith(key, StringComparison.OrdinalIgnoreCase)).ToList();
         foreach ( var childKey in childrenToRemove )
         {
            lock ( _syncRoot )
            {
               _entriesCache.Remove(childKey);
            }
         }
      }

      [NotNull]
      private CachedCloudDirectoryInfo RequestCloudDirectoryEntries( CloudDirectory directory )
      {
         // Fetches one directory listing from storage and merges it into the cache. The root comes
         // from GetRoot and is cached with an empty parent path. Other directories are fetched by
         // name relative to their cached parent entry when one exists, and by full remote path
         // otherwise.
         OpenStorage();

         ICloudDirectoryEntry remoteDirEntry;
         string remotePath;

         try
         {
            if ( directory.IsRoot )
            {
               remoteDirEntry = Storage.GetRoot();

               remotePath = string.Empty;
            }
            else
            {
               var cachedParent = directory.Parent == null
                  ? null
                  : GetCachedDirectoryInfo(directory.RemoteDirectory);

               remoteDirEntry = Storage.GetFolder(
                  cachedParent != null ? directory.Name : directory.RemotePath,
                  cachedParent);

               remotePath = directory.RemoteDirectory;
            }
         }
         catch ( Exception e )
         {
            // After an authorization failure the session is not reopened. Refresh catches the
            // rethrown exception and disconnects.
            if ( !( e is UnauthorizedAccessException ) )
            {
               // Since the cached ICloudDirectoryEntry eventually becomes invalid
               // we have to close and reopen the storage in order to get a fresh
               // view even if we had a failure
               CloseStorage();
               OpenStorage();
            }

            throw;
         }

         // CacheEntry returns the cached directory object, which Refresh then reads children from.
         return (CachedCloudDirectoryInfo) CacheEntry(remotePath, remoteDirEntry);
      }

      [NotNull]
      private CachedCloudDirectoryInfo UpdateCache( CloudDirectory directory )
      {
         // Runs under _syncRoot from Refresh. On first use it opens the session, starts an empty
         // cache and seeds it from entries.cache. If OpenStorage throws, the cache stays null and
         // the next call tries again.
         if ( _entriesCache == null )
         {
            OpenStorage();

            _entriesCache = new Dictionary<string, CachedCloudFileInfo>();

            var directoryInfo = LoadState();
            if ( directoryInfo != null )
            {
               BuildCache("/", directoryInfo);
            }
         }

         if ( _supportsIncrementalUpdates )
         {
            SyncCache();
         }

         var cachedDirectory = GetCachedDirectoryInfo(directory.RemotePath);
         // A directory that is unknown, or whose children were never listed, always needs a
         // request.
         var needsRequest = cachedDirectory == null || cachedDirectory.HasChildrens == nChildState.HasNotEvaluated;

         if ( needsRequest )
         {
            return RequestCloudDirectoryEntries(directory);
         }
         // Incremental storages trust the cache. Others reuse a listing younger than five minutes,
         // so an age of four minutes is served from the cache, while six minutes or
         // TimeSpan.MaxValue after a failed upload triggers a new request.
         if ( _supportsIncrementalUpdates || cachedDirectory.Age.TotalMinutes < 5 )
         {
            return cachedDirectory;
         }

         return RequestCloudDirectoryEntries(directory);
      }
   }
}
