/*
 * A plain point of three float coordinates. Equals compares X, Y and Z with float.Equals, so NaN
 * coordinates count as equal to each other.
 */
using System;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Framework
{
    public struct Point3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public bool Equals(Point3D other)
        {
            return other.X.Equals(X) && other.Y.Equals(Y) && other.Z.Equals(Z);
        }
    }
}
