/*
 * A mutable colour with integer R, G and B parts that start at zero. Neither constructor checks
 * the range of the values.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
    public class TvColor
    {
        public TvColor()
        {
            R = 0;
            G = 0;
            B = 0;
        }

        public TvColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
    }
}
