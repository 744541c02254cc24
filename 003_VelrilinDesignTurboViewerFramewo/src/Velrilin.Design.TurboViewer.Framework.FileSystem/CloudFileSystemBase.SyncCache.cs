namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public abstract partial class CloudFileSystemBase
    {
        /// <summary>
        /// Applies the remote changes since the last sync to the cached listings: a removed path
        /// leaves the cache with everything under it, an added or changed one is cached in its
        /// folder. Changes in folders that were never listed are left to their first listing.
        /// </summary>
        private void SyncCache()
        {
            OpenStorage();
            var changes = GetRemoteChanges(ref _historyCursor);

            foreach (var path in changes.RemovedItems)
            {
                var key = path.ToLowerInvariant();
                CachedCloudFileInfo info;
                if (_entriesCache.TryGetValue(key, out info) || _entriesCache.TryGetValue(key + "/", out info))
                {
                    RemoveFromCache(GetFolderKey(key), info);
                }
            }

            foreach (var item in changes.AddedItems)
            {
                var folderKey = GetFolderKey(item.Key.ToLowerInvariant());
                if (_entriesCache.ContainsKey(folderKey))
                {
                    CacheEntry(folderKey, item.Value);
                }
            }
        }

        /// <summary>
        /// The cache key of the folder a remote path lies in ("/docs/a.dwg" lies in "/docs/").
        /// </summary>
        private static string GetFolderKey(string path)
        {
            return path.Substring(0, path.LastIndexOf('/') + 1);
        }
    }
}
