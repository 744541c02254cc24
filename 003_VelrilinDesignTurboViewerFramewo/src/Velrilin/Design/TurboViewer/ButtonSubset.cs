/*
 * Lists four button subsets: files, drawing, PDF and photo.
 */
namespace Velrilin.Design.TurboViewer
{
    internal enum ButtonSubset
    {
        Files,
        Drawing,
        Pdf,
        Photo
    }
}
