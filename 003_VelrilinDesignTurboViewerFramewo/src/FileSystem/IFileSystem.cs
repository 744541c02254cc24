/*
 * Gives the root directory and the file system's own rules for comparing names and paths and for
 * checking that a name is valid.
 */
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface IFileSystem
	{
		[NotNull]
		IDirectory RootDirectory { get; }

		bool AreEqualNames([NotNull] string name1, [NotNull] string name2);

		bool AreEqualPaths([NotNull] string path1, [NotNull] string path2);

		bool IsValidName([NotNull] string fileSystemItemName);
	}
}
