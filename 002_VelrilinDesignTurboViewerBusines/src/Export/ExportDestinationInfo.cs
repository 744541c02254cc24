/*
 * List entry for an export destination, tagged with its destination kind.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    using Core.MVVM;

    public class ExportDestinationInfo : ListItemBaseModel
    {
        public ExportDestinationType DestinationType { get; set; }
    }
}
