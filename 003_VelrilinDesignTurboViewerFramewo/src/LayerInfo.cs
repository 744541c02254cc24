using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// Describes one drawing layer by index, name, color and visibility. Equality is not
    /// overridden, so the name-based hash code does not make instances with the same name compare
    /// equal.
    /// </summary>
    public class LayerInfo
    {
        private readonly int _index;
        private bool _visible;

        public LayerInfo(int index, string name, bool visible, TvColor color)
        {
            _index = index;
            Name = name;
            Color = color;
            _visible = visible;
        }

        public event EventHandler LayerVisibilityChanged;

        public TvColor Color { get; set; }

        public int Index
        {
            get { return _index; }
        }

        [NotNull]
        public string Name { get; set; }

        public bool Visible
        {
            get { return _visible; }
            // Raises LayerVisibilityChanged on every assignment, even when the value is unchanged,
            // so listeners may be called repeatedly for the same state.
            set
            {
                _visible = value;

                if (LayerVisibilityChanged != null)
                {
                    LayerVisibilityChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Hashes only the name; renaming a layer while it sits in a hash set or dictionary key
        /// leaves it in the wrong bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
