/*
 * A file with cached companion paths (preview, snapshot, thumbnail, markup, converted copy), copy
 * operations, stored FileStatus info, and saved markup and punchlist objects. Each path may be
 * null. The load methods take the Type to rebuild the object as and may return null, so callers
 * must check the result.
 */
using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public interface IFile : IFileSystemItem
	{
		[CanBeNull]
		String CacheFolderPath { get; }

		[NotNull]
		string Extension { get; }

		[CanBeNull]
		string MarkupDataPath { get; }

		[CanBeNull]
		string MarkupPath { get; }

		[CanBeNull]
		string PreviewImagePath { get; }

		[CanBeNull]
		string SnapshotImagePath { get; }

		[CanBeNull]
		string ThumbnailImagePath { get; }

		[CanBeNull]
		string CacheConvertFilePath { get; }

		void CopyTo(IDirectory directory, bool overwrite);
		void CopyTo(IDirectory directory, bool overwrite, string fileName);

        bool IsNewFileInfo();
        /// <summary>
        /// Null is a valid argument, as the default value shows.
        /// </summary>
        void SaveFileInfo(FileStatus fileStatus = null);

        [CanBeNull]
		FileStatus GetFileInfo();
        void RemoveFileInfo();

        void SaveMarkup(Object obj, [CanBeNull] string name);
		[CanBeNull]
		Object LoadMarkup([NotNull] Type type, [CanBeNull] string name);
		[CanBeNull]
		string LoadMarkupVersion([CanBeNull] string name);
        void SavePunchlistDB(Object obj);
		[CanBeNull]
        Object LoadPunchlistDB([NotNull] Type type);
    }
}
