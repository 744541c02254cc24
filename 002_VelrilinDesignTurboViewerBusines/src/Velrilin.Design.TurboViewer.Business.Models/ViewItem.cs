namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of the named views or lens presets list: Index is its position, Value a preset's lens
    /// length in millimetres.
    /// </summary>
    public class ViewItem
    {
        public string Text { get; set; }

        public int Index { get; set; }

        public double Value { get; set; }
    }
}
