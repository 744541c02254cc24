namespace Velrilin.Design.TurboViewer.Framework
{
	public enum StandardView
	{
		Top,
		Front,
		Right,
		Back,
		Left,
		Bottom,
		Perspective,
		/// <summary>
		/// Isometric views start at 10, leaving 7 to 9 unused; the four isometric values run 10 to
		/// 13.
		/// </summary>
		IsometricSE	= 10,
		IsometricSW,
		IsometricNW,
		IsometricNE
	};
}
