/*
 * The sync states a cloud-backed file reports through ICloudFileSystemItem.State.
 */
namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public enum CloudFileState
	{
		UpToDate,

		Missing,

		New,

		Downloading
	}
}
