/*
 * A directory in the viewer's file system: it creates or looks up children by name, lists its
 * items, makes names that do not collide, and tests whether it contains an item. Lookups may
 * return null, per their CanBeNull annotations.
 */
using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface IDirectory : IFileSystemItem
	{
		bool IsRoot { get; }

		[NotNull]
		IDirectory CreateDirectory([NotNull] string directoryName);

		[CanBeNull]
		IDirectory GetDirectory([NotNull] string subdirectoryName);

		[CanBeNull]
		IFile GetFile([NotNull] string fileName);

		[NotNull]
		IEnumerable<IFileSystemItem> GetItems();

		[NotNull]
		string GetUniqueDirectoryName([NotNull] string directoryName);

		[NotNull]
		string GetUniqueFileName([NotNull] string fileName, [NotNull] string fileNameSuffix);

		bool IsParentOf([NotNull] IFileSystemItem fileSystemItem);
	}
}
