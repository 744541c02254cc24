/*
 * A file-system item with a cloud sync State; StateChanged signals changes to it.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface ICloudFileSystemItem : IFileSystemItem
	{
		event EventHandler StateChanged;

		CloudFileState State { get; }
	}
}
