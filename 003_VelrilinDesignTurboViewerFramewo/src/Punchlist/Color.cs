/*
 * Stores a colour as three float channels; the default constructor gives pure red (1, 0, 0).
 */
namespace Velrilin.Design.TurboViewer.Framework.Punchlist
{
    public class Color
    {
        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }

        public Color()
        {
            Green = Blue = 0.0f;
            Red = 1.0f;
        }

        public Color(float r, float g, float b)
        {
            Red = r;
            Green = g;
            Blue = b;
        }
    }
}
