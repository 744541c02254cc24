/*
 * Kinds of style picture lists; each selects the drawable name that ListImageItem builds.
 */
namespace Velrilin.Design.TurboViewer.Business.Models
{
    public enum ImageItemTypes
    {
        LeftArrowImageItems,
        RightArrowImageItems,
        LineStyleImageItems,
        FillPatternImageItems
    }
}
