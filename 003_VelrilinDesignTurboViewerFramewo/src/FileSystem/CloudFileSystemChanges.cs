/*
 * Holds the result of a remote change query: added entries keyed by a string and a list of removed
 * keys; both start empty and are never replaced.
 */
using System.Collections.Generic;
using AppLimit.CloudComputing.SharpBox;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public class CloudFileSystemChanges
    {
        public CloudFileSystemChanges()
        {
            RemovedItems = new List<string>();
            AddedItems = new Dictionary<string, ICloudFileSystemEntry>();
        }

        public Dictionary<string, ICloudFileSystemEntry> AddedItems { get; private set; }
        public List<string> RemovedItems { get; private set; }
    }
}
