/*
 * A named punchlist state with a Color, created by default with Color(1, 0, 0) and an empty name.
 * Equality and hashing use Name alone, so a Clone always equals its source.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public sealed class PunchlistState : ICloneable, IEquatable<PunchlistState>
    {
        public PunchlistState()
        {
            Color = new Color(1, 0, 0);
            Name = "";
        }

        internal PunchlistState(Color color, string name)
        {
            Color = color;
            Name = name;
        }

        public Color Color { get; set; }

        public string Name { get; set; }

        #region ICloneable implementation

        public object Clone()
        {
            return new PunchlistState(Color, Name);
        }

        #endregion

        #region IEquatable overridden

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var item = obj as PunchlistState;
            if (item == null)
                return false;

            return Equals(item);
        }

        public bool Equals(PunchlistState other)
        {
            if (other == null)
                return false;

            // Color is ignored: two states both named Open but with different colours compare
            // equal. Null matches only null; otherwise the comparison is ordinal.
            var result = Name == null && other.Name == null || 
                         Name != null && Name.Equals(other.Name);
            
            return result;
        }

        public override int GetHashCode()
        {
            // The hash uses Name only, as equality does; a null Name hashes to zero.
            return Name == null ? 0 : Name.GetHashCode();
        }

        #endregion
    }
}
