namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of the measuring units list.
    /// </summary>
    public class UnitItem
    {
        public string Name { get; set; }
    }
}
