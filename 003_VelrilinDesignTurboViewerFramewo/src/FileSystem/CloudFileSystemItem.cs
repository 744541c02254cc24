/*
 * Pairs an optional local item with an optional cloud entry and derives name, path, time,
 * existence and sync state from whichever side is present. Name and LastWriteTime prefer the cloud
 * side, while Path and IsHidden prefer the local side, so at least one side must be set. The
 * Update overloads replace either side and recompute State, and StateChanged is raised only when
 * the state actually changes. Refresh drops a local side that has disappeared from disk.
 */
using System;
using AppLimit.CloudComputing.SharpBox;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public abstract class CloudFileSystemItem<TLocalItem, TCloudItem> : ICloudFileSystemItem
      where TLocalItem: LocalFileSystemItem
      where TCloudItem: class, ICloudFileSystemEntry
    {
      private const string _bothLocalAndCloudFileSystemItemsAreNull = "Both local and cloud file system items are null.";
      private readonly IDirectory _parentDirectory;
        private readonly CloudFileSystemBase _fileSystem;
        private CloudFileState _state;

        public abstract string Directory { get; }
        public abstract long Length { get; }
        public abstract void Delete();
        public abstract void Rename(string newName);

      protected CloudFileSystemItem( [NotNull] CloudFileSystemBase fileSystem, IDirectory parentDirectory,
                                     [CanBeNull] TLocalItem localItem, [CanBeNull] TCloudItem cloudItem )
      {
         _fileSystem = fileSystem;
         _parentDirectory = parentDirectory;

         LocalItem = localItem;
         CloudItem = cloudItem;
      }

      [CanBeNull]
      internal TCloudItem CloudItem { get; private set; }

      [CanBeNull]
      internal TLocalItem LocalItem { get; private set; }

      #region IFileSystemItem Members

      public event EventHandler StateChanged;

      public bool Exists
      {
         // An item counts as existing if it has a cloud entry or a local item that is still
         // present on disk.
         get { return CloudItem != null || ( LocalItem != null && LocalItem.Exists ); }
      }

      public IFileSystem FileSystem
      {
         get { return _fileSystem; }
      }

      public bool IsHidden
      {
          get { return LocalItem != null && LocalItem.IsHidden; }
      }

      public DateTime LastWriteTime
      {
         get
         {
            return CloudItem != null
               ? CloudItem.Modified
               : LocalItem.LastWriteTime;
         }
      }

      /// <summary>
      /// Gets the name.
      /// </summary>
      /// <value>The name.</value>
      public string Name
      {
         get
         {
            // An empty cloud name falls back to the local name.
            return CloudItem != null && !string.IsNullOrEmpty(CloudItem.Name)
               ? CloudItem.Name
               : LocalItem.Name;
         }
      }

      /// <summary>
      /// Gets the parent directory.
      /// </summary>
      /// <value>The parent directory.</value>
      public IDirectory Parent
      {
         get { return _parentDirectory; }
      }

      /// <summary>
      /// Gets the path.
      /// </summary>
      /// <value>The path.</value>
      public string Path
      {
         get
         {
            // Cloud-only items get a local path where they would sit under their directory.
            return LocalItem != null
               ? LocalItem.Path
               : System.IO.Path.Combine(Directory, CloudItem.Name);
         }
      }

      public virtual string RemoteDirectory
      {
         // Strips the local root prefix, so with root "C:\Data\Cloud\Box.Net" the directory
         // "C:\Data\Cloud\Box.Net\docs" becomes "\docs". This assumes the path lies under the
         // root.
         get { return Directory.Substring(_fileSystem.LocalRootPath.Length); }
      }

      public virtual string RemotePath
      {
         get { return Path.Substring(_fileSystem.LocalRootPath.Length); }
      }

      /// <summary>
      /// Gets the synchronization state of this instance.
      /// </summary>
      /// <value>The synchronization state.</value>
      public CloudFileState State
      {
         get { return _state; }

         protected set
         {
            // Setting the same value does nothing, so handlers see only real transitions.
            if ( _state == value ) return;

            _state = value;

            if ( StateChanged != null )
            {
               StateChanged(this, EventArgs.Empty);
            }
         }
      }

      #endregion

      public void Refresh()
      {
         // Cloud-only items have nothing local to re-check.
         if ( LocalItem == null )
         {
            return;
         }

         LocalItem.Refresh();
         if ( LocalItem.Exists )
         {
            return;
         }

         // The local item is gone from disk, so it is dropped and the state is recomputed.
         LocalItem = null;
         Update();
      }

      internal void Update( TLocalItem localItem )
      {
         LocalItem = localItem;
         Update();
      }

      internal void Update( TCloudItem cloudItem )
      {
         CloudItem = cloudItem;
         Update();
      }

      internal void Update( TLocalItem localItem, TCloudItem cloudItem )
      {
         LocalItem = localItem;
         CloudItem = cloudItem;
         Update();
      }

      /// <summary>
      /// With no local item the state is Missing even when a cloud entry exists. A local item alone
      /// gives New, and both sides give UpToDate.
      /// </summary>
      protected virtual void Update()
      {
         if ( LocalItem == null )
         {
            State = CloudFileState.Missing;
         }
         else if ( CloudItem == null )
         {
            State = CloudFileState.New;
         }
         else
         {
            State = CloudFileState.UpToDate;
         }
      }

      public override int GetHashCode()
      {
         // Two items with the same name and length produce the same hash.
         return Name.GetHashCode() + Length.GetHashCode();
      }
   }
}
