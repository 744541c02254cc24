// Stand-in for the native CAD core's camera arithmetic: the 4x4 view matrix helpers (column-major,
// world to normalised device coordinates) that the camera getters answer from.
using System;

namespace Velrilin.Design.TurboViewer.Framework
{
    internal static class CoreMatrix
    {
        public static float[] Identity()
        {
            return Scale(1, 1, 1);
        }

        public static float[] Scale(double x, double y, double z)
        {
            var m = new float[16];
            m[0] = (float)x;
            m[5] = (float)y;
            m[10] = (float)z;
            m[15] = 1;
            return m;
        }

        public static float[] Translation(double x, double y)
        {
            var m = Identity();
            m[12] = (float)x;
            m[13] = (float)y;
            return m;
        }

        /// <summary>
        /// Rotation by degrees about axis 0 (X), 1 (Y) or 2 (Z).
        /// </summary>
        public static float[] Rotation(int axis, double degrees)
        {
            double radians = degrees * Math.PI / 180;
            float c = (float)Math.Cos(radians);
            float s = (float)Math.Sin(radians);
            int a = (axis + 1) % 3;
            int b = (axis + 2) % 3;
            var m = Identity();
            m[a * 5] = c;
            m[b * 5] = c;
            m[a * 4 + b] = s;
            m[b * 4 + a] = -s;
            return m;
        }

        public static float[] Multiply(float[] left, float[] right)
        {
            var m = new float[16];
            for (int column = 0; column < 4; column++)
            {
                for (int row = 0; row < 4; row++)
                {
                    float sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += left[k * 4 + row] * right[column * 4 + k];
                    }
                    m[column * 4 + row] = sum;
                }
            }
            return m;
        }

        public static double[] Transform(float[] m, double x, double y, double z)
        {
            return new[] { m[0] * x + m[4] * y + m[8] * z + m[12], m[1] * x + m[5] * y + m[9] * z + m[13] };
        }

        /// <summary>
        /// The screen-plane bounds {x0, y0, x1, y1} of the box from min to max under the matrix.
        /// </summary>
        public static double[] Bounds(float[] m, double[] min, double[] max)
        {
            var bounds = new[] { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            for (int corner = 0; corner < 8; corner++)
            {
                var p = Transform(m, (corner & 1) == 0 ? min[0] : max[0], (corner & 2) == 0 ? min[1] : max[1], (corner & 4) == 0 ? min[2] : max[2]);
                bounds[0] = Math.Min(bounds[0], p[0]);
                bounds[1] = Math.Min(bounds[1], p[1]);
                bounds[2] = Math.Max(bounds[2], p[0]);
                bounds[3] = Math.Max(bounds[3], p[1]);
            }
            return bounds;
        }

        /// <summary>
        /// The matrix that shows the box from min to max, seen through the rotation, as large as fits
        /// a view of the given pixel size, centred, with the same scale on both screen axes.
        /// </summary>
        public static float[] Fit(double[] min, double[] max, float[] rotation, int viewWidth, int viewHeight)
        {
            var bounds = Bounds(rotation, min, max);
            double width = Math.Max(viewWidth, 1);
            double height = Math.Max(viewHeight, 1);
            double pixelsPerUnit = Math.Min(width / Math.Max(bounds[2] - bounds[0], 1e-9), height / Math.Max(bounds[3] - bounds[1], 1e-9));
            double sx = 2 * pixelsPerUnit / width;
            double sy = 2 * pixelsPerUnit / height;
            var fit = Multiply(Scale(sx, sy, Math.Min(sx, sy)), rotation);
            fit[12] = (float)(-sx * (bounds[0] + bounds[2]) / 2);
            fit[13] = (float)(-sy * (bounds[1] + bounds[3]) / 2);
            return fit;
        }
    }
}
