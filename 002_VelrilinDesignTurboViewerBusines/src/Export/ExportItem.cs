/*
 * List entry for one export option, carrying its extension, a size and the export file type.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    using Core.MVVM;
    using CSLib.Net.Annotations;

    public class ExportItem : ListItemBaseModel
    {
        [NotNull]
        public string Extension { get; set; }

        public long Size { get; set; }

        public ExportFileType FileType { get; set; }
    }
}
