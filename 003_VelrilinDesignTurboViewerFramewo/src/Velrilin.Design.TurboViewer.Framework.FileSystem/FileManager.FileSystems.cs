using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public sealed partial class FileManager
    {
        /// <summary>
        /// Takes the first local file system as the one Refresh lists cloud roots in, and every
        /// cloud file system as a cloud storage; a null list leaves none.
        /// </summary>
        private void SetFileSystems([CanBeNull] IEnumerable<IFileSystem> fileSystems)
        {
            lock (SyncRoot)
            {
                _localFileSystem = null;
                _cloudFileSystems.Clear();
                if (fileSystems == null)
                {
                    return;
                }

                foreach (var fileSystem in fileSystems)
                {
                    var cloudFileSystem = fileSystem as CloudFileSystemBase;
                    if (cloudFileSystem != null)
                    {
                        _cloudFileSystems.Add(cloudFileSystem);
                    }
                    else if (_localFileSystem == null && fileSystem is LocalFileSystemBase)
                    {
                        _localFileSystem = fileSystem;
                    }
                }
            }
        }
    }
}
