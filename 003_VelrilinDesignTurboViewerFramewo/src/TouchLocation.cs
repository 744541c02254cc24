using System;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// A value type holding a touch's position in this frame and the last one. Equality compares
    /// all four floats exactly.
    /// </summary>
    public struct TouchLocation
    {
        /// <summary>
        /// Gets the X position of the touch in the current frame.
        /// </summary>
        public float CurrentXPosition { get; set; }

        /// <summary>
        /// Gets the Y position of the touch in the current frame.
        /// </summary>
        public float CurrentYPosition { get; set; }

        /// <summary>
        /// Gets the X position of the touchL in the previous frame.
        /// </summary>
        public float PreviousXPosition { get; set; }

        /// <summary>
        /// Gets the Y position of the touch in the previous frame.
        /// </summary>
        public float PreviousYPosition { get; set; }


        public static bool operator == (TouchLocation left, TouchLocation right)
        {
            return left.Equals(right);
        }

        public static bool operator != (TouchLocation left, TouchLocation right)
        {
            return !left.Equals(right);
        }

        public bool Equals(TouchLocation other)
        {
            return other.CurrentXPosition.Equals(CurrentXPosition) && other.CurrentYPosition.Equals(CurrentYPosition) && other.PreviousXPosition.Equals(PreviousXPosition) && other.PreviousYPosition.Equals(PreviousYPosition);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            // The exact type check means boxed values of any other type are never equal, even if
            // their fields match.
            return obj.GetType() == typeof(TouchLocation) && Equals((TouchLocation)obj);
        }

        public override int GetHashCode()
        {
            // Overflow during the multiply-by-397 mixing is allowed to wrap around. It must not
            // throw.
            unchecked
            {
                var result = CurrentXPosition.GetHashCode();
                result = (result * 397) ^ CurrentYPosition.GetHashCode();
                result = (result * 397) ^ PreviousXPosition.GetHashCode();
                result = (result * 397) ^ PreviousYPosition.GetHashCode();
                return result;
            }
        }
    }
}
