/*
 * Names ten application editions with explicit integer values, from Viewer at 0 to PdfLite at 9.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum ApplicationEdition
	{
        Viewer = 0,
	    ViewerX = 1,
		ViewerPro = 2,
		Site = 3,
		Review = 4,
		SitePreview = 5,
        SitePlus = 6,
        SitePro = 7,
		Pdf = 8,
        PdfLite = 9
	}
}
