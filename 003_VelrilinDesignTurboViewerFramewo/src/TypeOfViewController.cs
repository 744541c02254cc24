/*
 * Selects the view controller kind: PDF at 0 or drawing at 1.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum TypeOfViewController
	{
		PdfViewController = 0,
		DrawingViewController = 1
	}
}
