/*
 * Serves as the base of local files and directories, tying each item to the file system instance
 * that created it. All item behaviour is left abstract. Two items are equal only when they belong
 * to the same file system instance and that instance's AreEqualPaths accepts their paths.
 * Equals(object), == and != all lead to this comparison.
 */
using System;
using System.IO;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public abstract class LocalFileSystemItem : IFileSystemItem
    {
        private readonly LocalFileSystemBase _fileSystem;

        #region Properties

        public IFileSystem FileSystem
        {
            get { return _fileSystem; }
        }

        public abstract string Directory { get; }
        public abstract bool Exists { get; }
        public abstract bool IsHidden { get; }
        public abstract DateTime LastWriteTime { get; }
        public abstract string Name { get; }
        public abstract long Length { get; }
        public abstract IDirectory Parent { get; }
        public abstract string Path { get; }

        #endregion

        #region Methods

        public abstract void Delete();

        public abstract void Refresh();

        public abstract void Rename(string newName);

        #endregion

        protected LocalFileSystemItem(LocalFileSystemBase fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public static bool operator ==(LocalFileSystemItem left, LocalFileSystemItem right)
        {
            // The static object.Equals returns true for two nulls and false when only one is null.
            // Otherwise it calls the Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(LocalFileSystemItem left, LocalFileSystemItem right)
        {
            return !Equals(left, right);
        }

        #region Equality members

        public bool Equals(LocalFileSystemItem other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // File systems are compared by reference, so items from different instances are
            // unequal even with identical paths.
            return ReferenceEquals(other._fileSystem, _fileSystem) && _fileSystem.AreEqualPaths(Path, other.Path);
        }

        #endregion

        #region Overridden methods

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Objects that are not LocalFileSystemItem compare unequal.
            return obj is LocalFileSystemItem && Equals((LocalFileSystemItem)obj);
        }

        public override int GetHashCode()
        {
            // Combines the hash codes of Name and Length by adding them.
            return Name.GetHashCode() + Length.GetHashCode();
        }

        #endregion
    }
}
