namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A colour picked from the palette: its palette index and its components.
    /// </summary>
    public class ObjectColor
    {
        public int InitialColorIndex { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }
}
