/*
 * Error codes a file manager can report; values follow declaration order, starting at 0 with
 * InvalidName.
 */
namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public enum FileManagerError
	{
		InvalidName,
		DuplicateName,
		DestinationFolderIsASubfolderOfTheSourceFolder,
		UnexpectedError,
		TheCutPasteSourceIsTheSameAsDestination,
		ItemNotFound,
		UnauthorizedAccess,
		DirectoryIsNotEmpty,
		ErrorTooManyItemsAreSkipped
	}
}
