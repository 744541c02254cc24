/*
 * Enumerates nine export file kinds with implicit values, so Tap is zero.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    public enum ExportFileType
    {
        Tap,
        Html,
        Dwg,
        Screenshot,
        Original,
        Report,
        PunchList,
        PdfWithMarkups,
        Blank
    }
}
