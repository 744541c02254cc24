/*
 * A point of three float coordinates plus an integer flags word. Equals compares all four fields
 * with float.Equals, so NaN coordinates count as equal to each other.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework
{
    public struct BasePoint3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public int Flags { get; set; }
    
        public bool Equals(BasePoint3D other)
        {
            return other.X.Equals(X) && other.Y.Equals(Y) && other.Z.Equals(Z) && other.Flags.Equals(Flags);
        }
    }
}
