/*
 * Six background color choices, numbered 0 (White) to 5 (Black) in declaration order.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
    public enum DrawingBackgroundColor
    {
        White,
        Beige,
        Gray,
        DarkBlue,
        Blue,
        Black
    }
}
