/*
 * Display styles, from Wireframe at 0 to ShadedWithEdges at 4.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum RenderMode
	{
		Wireframe,
		HiddenLine,
		XRay,
		Shaded,
		ShadedWithEdges
	};
}
