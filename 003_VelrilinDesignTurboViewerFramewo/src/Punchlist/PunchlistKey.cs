/*
 * A punchlist key made of a full name and a short name. It has value equality over both strings,
 * and Clone copies them into a new key. Either name may be null, and the public constructor leaves
 * both null.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public sealed class PunchlistKey: ICloneable, IEquatable<PunchlistKey>
    {
        public PunchlistKey()
        {
        }

        internal PunchlistKey(string name, string shortName)
        {
            Name = name;
            ShortName = shortName;
        }

        public string Name { get; set; }
        
        public string ShortName { get; set; }

        #region ICloneable implementation

        public object Clone()
        {
            return new PunchlistKey(Name, ShortName);
        }

        #endregion

        #region IEquatable overridden

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var item = obj as PunchlistKey;
            if (item == null)
                return false;

            return Equals(item);
        }

        public bool Equals(PunchlistKey other)
        {
            if (other == null)
                return false;

            // Null matches only null; otherwise string.Equals compares ordinally and
            // case-sensitively.
            var result = (Name == null && other.Name == null || Name != null && Name.Equals(other.Name)) &&
                         (ShortName == null && other.ShortName == null || ShortName != null && ShortName.Equals(other.ShortName));
            return result;
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes agrees with Equals, but swapped names share a hash: Name A
            // with ShortName B hashes like Name B with ShortName A, although the keys are unequal.
            return (Name == null ? 0 : Name.GetHashCode()) ^ (ShortName == null ? 0 : ShortName.GetHashCode());
        }

        #endregion
    }
}
