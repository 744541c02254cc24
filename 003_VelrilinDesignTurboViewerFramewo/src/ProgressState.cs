/*
 * Stages a long-running viewer operation can report; Undefined is first, at 0.
 */
namespace Velrilin.Design.TurboViewer.Framework
{
	public enum ProgressState
	{
		Undefined,
		Loading,
		Vectorizing,
		Rendering,
		Sending,
		Converting,
		Receiving,
		Uploading,
		Error,
		Unpacking,
		Packing
	}
}
