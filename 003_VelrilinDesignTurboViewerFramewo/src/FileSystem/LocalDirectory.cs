/*
 * Represents one directory on a local file system by wrapping a DirectoryInfo and its parent.
 * Initialize sets both at construction and again after a rename. Most properties read straight
 * from the DirectoryInfo, while root detection, item listing and the cache and markup folder
 * locations come from the owning LocalFileSystemBase. Delete and Rename carry the directory's
 * cache and markup folders along with it. The unique-name helpers probe the disk for existing
 * entries, so their answers hold only until the directory's contents change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public class LocalDirectory : LocalFileSystemItem, IDirectory
	{
		#region Fields

		private readonly LocalFileSystemBase _fileSystem;
		/// <summary>
		/// Passed along with each GetItems call to the file system's entry enumeration.
		/// </summary>
		private readonly List<IFileSystemItem> _currentItems = new List<IFileSystemItem>();
		private DirectoryInfo _directoryInfo;
		/// <summary>
		/// Null for a root directory or when the parent cannot be read; Directory, Parent and
		/// Rename all treat null as meaning root.
		/// </summary>
		private DirectoryInfo _parentDirectoryInfo;

		#endregion

		#region Constructors

		public LocalDirectory(LocalFileSystemBase fileSystem, DirectoryInfo directoryInfo)
			:base(fileSystem)
		{
			_fileSystem = fileSystem;

			Initialize(directoryInfo);
		}

		#endregion

		#region Properties

		[NotNull]
		internal DirectoryInfo Info
		{
			get
			{
				return _directoryInfo;
			}
		}

		public override string Directory
		{
			get
			{
				return _parentDirectoryInfo == null ? null : _parentDirectoryInfo.FullName;
			}
		}

		[CanBeNull]
		private string CacheFolderPath
		{
			get
			{
				return _fileSystem.GetCacheFolderPath(this);
			}
		}

		[CanBeNull]
		private string MarkupFolderPath
		{
			get
			{
				return _fileSystem.GetMarkupFolderPath(this);
			}
		}

		public override bool Exists
		{
			get
			{
				return _directoryInfo.Exists;
			}
		}

		public override bool IsHidden
		{
			get
			{
				return (_directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
			}
		}

		public override DateTime LastWriteTime
		{
			get
			{
				return _directoryInfo.LastWriteTime;
			}
		}

		public bool IsRoot
		{
			get
			{
				// Uses an exact ordinal string comparison, so a difference in case or a trailing
				// separator in either path makes this false.
				return _directoryInfo.FullName == _fileSystem.RootPath;
			}
		}

		public override string Name
		{
			get
			{
				return _directoryInfo.Name;
			}
		}

		public override long Length
		{
			get
			{
				return 0;
			}
		}

		public override IDirectory Parent
		{
			get
			{
				// A new wrapper is built on every get, so two reads return distinct objects.
				return _parentDirectoryInfo == null ? null : new LocalDirectory(_fileSystem, _parentDirectoryInfo);
			}
		}

		public override string Path
		{
			get
			{
				return _directoryInfo.FullName;
			}
		}

		#endregion

		#region Methods

		public IDirectory CreateDirectory(string directoryName)
		{
			DirectoryInfo di = _directoryInfo.CreateSubdirectory(directoryName);
			return new LocalDirectory(_fileSystem, di);
		}

		/// <summary>
		/// Deletes the directory itself recursively, then its cache and markup folders if the file
		/// system reports paths for them and those folders exist.
		/// </summary>
		public override void Delete()
		{
			_directoryInfo.Delete(true);
			if (CacheFolderPath != null && System.IO.Directory.Exists(CacheFolderPath))
			{
				System.IO.Directory.Delete(CacheFolderPath, true);
			}

			if (MarkupFolderPath != null && System.IO.Directory.Exists(MarkupFolderPath))
			{
				System.IO.Directory.Delete(MarkupFolderPath, true);
			}
		}

		public override void Refresh()
		{
			_directoryInfo.Refresh();
		}

		public IDirectory GetDirectory(string subdirectoryName)
		{
			DirectoryInfo targetDirectory = GetDirectoryInfo(subdirectoryName);
			return targetDirectory == null ? null : new LocalDirectory(_fileSystem, targetDirectory);
		}

		public IFile GetFile(string fileName)
		{
			FileInfo targetFile = GetFileInfo(fileName);
			return targetFile == null ? null : new LocalFile(_fileSystem, targetFile);
		}

		public IEnumerable<IFileSystemItem> GetItems()
		{
			return _fileSystem.GetDirectoryEntries(_directoryInfo, _currentItems);
		}

		/// <summary>
		/// Tries the name as given, then appends " (2)", " (3)" and so on. With "Docs" and "Docs
		/// (2)" present, the result is "Docs (3)".
		/// </summary>
		public string GetUniqueDirectoryName(string directoryName)
		{
			if (GetDirectoryInfo(directoryName) == null)
			{
				return directoryName;
			}

			int count = 2;
			string tmpResult;

			do
			{
				tmpResult = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", directoryName, count);
				count++;
			}
			while (GetDirectoryInfo(tmpResult) != null);

			return tmpResult;
		}

		/// <summary>
		/// Tries the name, then the name with the suffix placed before the extension, then numbered
		/// variants. With suffix " - Copy" and both "plan.dwg" and "plan - Copy.dwg" present, the
		/// result is "plan - Copy (2).dwg".
		/// </summary>
		public string GetUniqueFileName(string fileName, string fileNameSuffix)
		{
			if (GetFileInfo(fileName) == null)
			{
				return fileName;
			}

			string extension = System.IO.Path.GetExtension(fileName);
			string nameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);

			string resultFileName = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", nameWithoutExtension, fileNameSuffix, extension);
			if (GetFileInfo(resultFileName) == null)
			{
				return resultFileName;
			}

			// The loop runs at least once, because resultFileName is known to exist at this point.
			int count = 2;

			while (GetFileInfo(resultFileName) != null)
			{
				resultFileName = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2}){3}", nameWithoutExtension, fileNameSuffix, count, extension);
				count++;
			}

			return resultFileName;
		}

		/// <summary>
		/// Compares path segments using the file system's name rule; the result is true when this
		/// path's segments are a prefix of the item's Directory. For example, this "C:\a" and item
		/// directory "C:\a\b" give [C:, a] against [C:, a, b], which matches. An item directly
		/// inside this directory also matches, while items on another file system or without a
		/// directory never do.
		/// </summary>
		public bool IsParentOf(IFileSystemItem fileSystemItem)
		{
			if (_fileSystem != fileSystemItem.FileSystem || string.IsNullOrEmpty(fileSystemItem.Directory))
			{
				return false;
			}

			char[] innermostSplittingChars = { _fileSystem.DirectorySeparatorChar, _fileSystem.AltDirectorySeparatorChar };
			string[] directories = Path.Split(innermostSplittingChars, StringSplitOptions.RemoveEmptyEntries);

			string[] otherDirectories = fileSystemItem.Directory.Split(innermostSplittingChars, StringSplitOptions.RemoveEmptyEntries);

			if (otherDirectories.Length < directories.Length)
			{
				return false;
			}

			for (int i = 0; i < directories.Length && i < otherDirectories.Length; i++)
			{
				if (!_fileSystem.AreEqualNames(directories[i], otherDirectories[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Root directories, which have no parent, are left unchanged. The old cache and markup
		/// paths are read before the move, because after Initialize the same properties report the
		/// locations for the new name.
		/// </summary>
		public override void Rename(string newName)
		{
			if (Directory == null)
			{
				return;
			}

			string oldCacheFolderPath = CacheFolderPath;
			string oldMarkupFolderPath = MarkupFolderPath;
			string newPath = System.IO.Path.Combine(Directory, newName);
			_directoryInfo.MoveTo(newPath);
			// Rebuilds the DirectoryInfo from the new path so that Path, Name and the cache and
			// markup paths follow the rename.
			Initialize(new DirectoryInfo(newPath));
			if (oldCacheFolderPath != null && CacheFolderPath != null && System.IO.Directory.Exists(oldCacheFolderPath))
			{
				System.IO.Directory.Move(oldCacheFolderPath, CacheFolderPath);
			}

			if (oldMarkupFolderPath != null && MarkupFolderPath != null && System.IO.Directory.Exists(oldMarkupFolderPath))
			{
				System.IO.Directory.Move(oldMarkupFolderPath, MarkupFolderPath);
			}
		}

		[CanBeNull]
		private DirectoryInfo GetDirectoryInfo([NotNull] string directoryName)
		{
			string path = System.IO.Path.Combine(Path, directoryName);
			// Returns null for a missing directory; callers use this null as their "does not
			// exist" test.
			if (!System.IO.Directory.Exists(path))
			{
				return null;
			}

			return new DirectoryInfo(path);
		}

		[CanBeNull]
		private FileInfo GetFileInfo([NotNull] string fileName)
		{
			string path = System.IO.Path.Combine(Path, fileName);
			if (!File.Exists(path))
			{
				return null;
			}

			return new FileInfo(path);
		}

		private void Initialize(DirectoryInfo directoryInfo)
		{
			_directoryInfo = directoryInfo;

			try
			{
				// Parent always returns null for root directory
				_parentDirectoryInfo = _directoryInfo.Parent;
			}
			catch
			{
				// Any exception while reading the parent is treated as having no parent.
				_parentDirectoryInfo = null;
			}
		}

		#endregion
	}
}
