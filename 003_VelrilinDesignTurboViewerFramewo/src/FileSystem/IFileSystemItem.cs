/*
 * Members shared by files and directories: name, path, existence, hidden flag, write time, length,
 * and delete, refresh and rename. Directory and Parent are annotated as possibly null.
 */
using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface IFileSystemItem
	{
		[CanBeNull]
		string Directory { get; }

		bool Exists { get; }

		[NotNull]
		IFileSystem FileSystem { get; }

		bool IsHidden { get; }
		DateTime LastWriteTime { get; }

		[NotNull]
		string Name { get; }

		[CanBeNull]
		IDirectory Parent { get; }

		[NotNull]
		string Path { get; }

		long Length { get; }

		void Delete();

		void Refresh();

		void Rename(string newName);

	}
}
