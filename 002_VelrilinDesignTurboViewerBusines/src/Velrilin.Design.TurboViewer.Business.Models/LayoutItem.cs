namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of the layout list; Index is the layout's position in the drawing.
    /// </summary>
    public class LayoutItem
    {
        public int Index { get; set; }

        public string Text { get; set; }
    }
}
