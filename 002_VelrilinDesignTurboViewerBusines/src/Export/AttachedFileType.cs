/*
 * Lists attachment kinds; every member except None carries an AttachedFile attribute holding a
 * MIME content type.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    public enum AttachedFileType
    {
        None, 

        [AttachedFile("Application/acad")]
        Cad,

        [AttachedFile("Application/zip")]
        Zip,

        [AttachedFile("image/jpeg")]
        Jpeg,

        [AttachedFile("Application/pdf")]
        Pdf
    }
}
