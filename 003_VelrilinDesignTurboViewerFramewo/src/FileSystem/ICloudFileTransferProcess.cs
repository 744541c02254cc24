/*
 * Tracks one cloud transfer: IsUploadProcess gives the direction, Progress how far it has got,
 * IsActive whether it is running, and Completed or Failed how it ended.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface ICloudFileTransferProcess
	{
		event EventHandler Completed;

		event EventHandler Failed;

		bool IsActive { get; }

		bool IsUploadProcess { get; }

		int Progress { get; }

        bool FileExists { get; }

        string FileName { get; }

        string CloudType { get; }

        string GetShareLink();
    }
}
