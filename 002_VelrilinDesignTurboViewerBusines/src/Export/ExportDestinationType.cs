/*
 * Enumerates four export destinations, from mail through Skype.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    public enum ExportDestinationType
    {
        Mail,
        CloudStorage,
        ManageContacts,
        Skype
    }
}
