/*
 * Keeps an in-memory copy of cloud entries that can be written to a binary stream and read back,
 * so a directory tree can be cached. A file record holds only length, modified time and name; a
 * directory record adds its child state and, when it has children, its children serialized
 * recursively, each preceded by a flag that tells the reader which type to build. Child names are
 * compared case-insensitively, and adding a name that already exists replaces the old child.
 * Properties are kept only in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppLimit.CloudComputing.SharpBox;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    class CachedCloudFileInfo : ICloudFileSystemEntry
    {
        /// <summary>
        /// Used only by deserialization; the properties are not saved, so they start empty.
        /// </summary>
        public CachedCloudFileInfo()
        {
            Properties = new Dictionary<string, object>();
        }

        public CachedCloudFileInfo(ICloudFileSystemEntry entry)
        {
            Properties = new Dictionary<string, object>();
            // Copies length, name, modified time and properties from the source entry.
            Update(entry);
        }

        public long Length { get; private set; }
        public DateTime Modified { get; private set; }
        public string Name { get; private set; }
        public ICloudDirectoryEntry Parent { get; set; }
        public virtual void Deserialize(BinaryReader reader)
        {
            // Reads in exactly the order Serialize writes: Int64 length, Int64 binary date, then a
            // length-prefixed string.
            Length = reader.ReadInt64();
            // ToBinary/FromBinary keep the DateTime's Kind, so local and UTC times round-trip
            // unchanged.
            Modified = DateTime.FromBinary(reader.ReadInt64());
            Name = reader.ReadString();
        }

        public ICloudFileDataTransfer GetDataTransferAccessor()
        {
            throw new NotSupportedException();
        }

        public string GetPropertyValue(string key)
        {
            // Throws KeyNotFoundException for an absent key; an instance built by Deserialize has
            // no properties, so every key is absent.
            return Properties[key].ToString();
        }

        public Dictionary<string, object> Properties { get; private set; }

        public virtual void Serialize(BinaryWriter writer)
        {
            writer.Write(Length);
            writer.Write(Modified.ToBinary());
            writer.Write(Name);
        }

        public void Update(ICloudFileSystemEntry entry)
        {
            Length = entry.Length;
            Name = entry.Name;
            Modified = entry.Modified;
            // Scalar fields are overwritten, but a property key already present keeps its first
            // value; only new keys are added.
            foreach (var property in entry.Properties)
            {
                if (!Properties.ContainsKey(property.Key))
                    Properties.Add(property.Key, property.Value);
            }
        }
    }

    class CachedCloudDirectoryInfo : CachedCloudFileInfo, ICloudDirectoryEntry
    {
        /// <summary>
        /// Each child's Parent is set to this directory when added or deserialized.
        /// </summary>
        readonly List<CachedCloudFileInfo> _children = new List<CachedCloudFileInfo>();

        public CachedCloudDirectoryInfo()
        {
            // A fresh directory has not been evaluated; the state itself is serialized, so this
            // distinction survives a round trip.
            HasChildrens = nChildState.HasNotEvaluated;
        }

        public CachedCloudDirectoryInfo(ICloudFileSystemEntry entry) : base(entry)
        {
            HasChildrens = nChildState.HasNotEvaluated;
        }

        public TimeSpan Age { get; set; }
        public IEnumerable<CachedCloudFileInfo> Children { get { return _children; } }
        public int Count { get { return _children.Count; } }
        public nChildState HasChildrens { get; private set; }

        public void AddChild(CachedCloudFileInfo info)
        {
            // Example: with "Plan.pdf" present, adding "PLAN.PDF" removes the old entry and
            // appends the new one at the end, so list order changes.
            var child = _children.FirstOrDefault(c => c.Name.ToUpperInvariant() == info.Name.ToUpperInvariant());
            if (child != null)
            {
                _children.Remove(child);
            }
            info.Parent = this;
            _children.Add(info);
            // Any add, including a replacement, marks the directory as having children.
            HasChildrens = nChildState.HasChilds;
        }

        public override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The state is stored as an Int32; the children block follows only for HasChilds,
            // matching Serialize.
            HasChildrens = (nChildState)reader.ReadInt32();
            if (HasChildrens == nChildState.HasChilds)
                DeserializeChildren(reader);
        }

        public ICloudFileSystemEntry GetChild(string name)
        {
            // Returns null when nothing matches; SingleOrDefault throws InvalidOperationException
            // if two children match ignoring case.
            return _children.SingleOrDefault(c => c.Name.ToUpperInvariant() == name.ToUpperInvariant());
        }

        public ICloudFileSystemEntry GetChild(string name, bool bThrowException)
        {
            // Throws when no child matches only if the flag is set; otherwise returns null.
            if (!bThrowException)
                return GetChild(name);
            // Single throws InvalidOperationException when no child matches.
            return _children.Single(c => c.Name.ToUpperInvariant() == name.ToUpperInvariant());
        }

        public ICloudFileSystemEntry GetChild(string name, bool bThrowException, bool refresh)
        {
            // The refresh flag has no effect; lookup always uses the cached list.
            return GetChild(name, bThrowException);
        }

        public ICloudFileSystemEntry GetChild(int idx)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
            return _children[idx];
        }

        public IEnumerator<ICloudFileSystemEntry> GetEnumerator()
        {
            return _children.Cast<ICloudFileSystemEntry>().GetEnumerator();
        }

        public void RemoveChild(CachedCloudFileInfo info)
        {
            // If children were never evaluated, the list is emptied first, so the directory ends
            // up marked as having none.
            if (HasChildrens == nChildState.HasNotEvaluated)
                _children.Clear();
            var child = _children.FirstOrDefault(c => c.Name.ToUpperInvariant() == info.Name.ToUpperInvariant());
            if (child != null)
            {
                _children.Remove(child);
                child.Parent = null;
            }
            // The passed entry loses its parent even when no matching child was found.
            info.Parent = null;
            // Removing the last child, e.g. going from one child to zero, changes the state to
            // HasNoChilds.
            if (_children.Count == 0)
                HasChildrens = nChildState.HasNoChilds;
        }

        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);
            writer.Write((int)HasChildrens);
            if (HasChildrens == nChildState.HasChilds)
                SerializeChildren(writer);
        }

        void DeserializeChildren(BinaryReader reader)
        {
            // Layout: an Int32 count, then per child a bool directory flag followed by that
            // child's own record, which recurses for directories through the virtual Deserialize.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var isDirectory = reader.ReadBoolean();
                CachedCloudFileInfo info = isDirectory ? new CachedCloudDirectoryInfo() : new CachedCloudFileInfo();
                // Parent is set before the child reads its own record.
                info.Parent = this;
                info.Deserialize(reader);
                _children.Add(info);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void SerializeChildren(BinaryWriter writer)
        {
            // Mirrors DeserializeChildren: count first, then the type flag before each child
            // record.
            writer.Write(_children.Count);
            foreach (var child in _children)
            {
                writer.Write(child is CachedCloudDirectoryInfo);
                child.Serialize(writer);
            }
        }
    }
}
