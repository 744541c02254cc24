/*
 * Keeps the state of a file browser: the directory being shown, the filtered list of its items,
 * and a clipboard of items marked for copy or move. Refresh fills the read-only CurrentFolderItems
 * view from the current directory. It keeps directories and files whose upper-cased extension is
 * in SupportedFileTypes, and adds connected cloud roots when showing the local root. Copy and Cut
 * fill the clipboard, and PasteClipboardItems turns it into a copy or move task aimed at the
 * current directory. Delete and rename tasks drop vanished items from the clipboard when they
 * complete, and public members lock on SyncRoot, which callers can share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Design.TurboViewer.Framework.Collections;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
	public sealed partial class FileManager
	{
		#region Fields

		/// <summary>
		/// Appended to file names when pasting copies; handed to CopyFilesTask.
		/// </summary>
		private readonly string _fileCopyNameSuffix;
		private readonly ObservableCollection<IFileSystemItem> _clipboardItems = new ObservableCollection<IFileSystemItem>();
		private readonly ObservableCollection<IFileSystemItem> _items = new ObservableCollection<IFileSystemItem>();
		private readonly List<string> _supportedFileTypes = new List<string>();
		private readonly object _syncRoot = new object();
		private IDirectory _currentDirectory;
		private IFileSystem _localFileSystem;
		/// <summary>
		/// Set true by Cut and false by Copy; decides whether a paste moves or copies.
		/// </summary>
		private bool _moveClipboardItems;
		/// <summary>
		/// When true, Refresh lists connected cloud storage roots alongside the items of the local
		/// root.
		/// </summary>
		private readonly bool _showCloudStorages;
		private readonly List<CloudFileSystemBase> _cloudFileSystems = new List<CloudFileSystemBase>();

		#endregion

		#region Constructors

		/// <summary>
		/// With no supported types, Refresh filters out every file, so only non-hidden directories
		/// are listed.
		/// </summary>
		public FileManager()
			:this(null, string.Empty, null, false)
		{

		}

		public FileManager([CanBeNull] IEnumerable<string> supportedFileTypes, string fileCopyNameSuffix, [CanBeNull] IEnumerable<IFileSystem> fileSystems, bool showCloudStorages)
		{
			_fileCopyNameSuffix = fileCopyNameSuffix;
			_showCloudStorages = showCloudStorages;
			// Wraps _items so consumers see the changes Refresh makes but cannot edit the list
			// themselves.
			CurrentFolderItems = new ReadOnlyObservableCollection<IFileSystemItem>(_items);
			SupportedFileTypes = supportedFileTypes;
			FileSystems = fileSystems;
		}

		#endregion

		#region Properties

		private static readonly string[] _drawingFileTypes = new[] { ".DWG", ".DWF", ".DWFX", ".DXF", ".U3D", ".PRC" };

		[NotNull]
		public static IEnumerable<string> DrawingFileTypes
		{
			get
			{
				// Built on every get; the result holds the 6 drawing types followed by the 20
				// remote types, 26 in all.
				return _drawingFileTypes.Concat(_remoteFileTypes);
			}
		}

		private static readonly string[] _pdfFileTypes = new[] { ".PDF" };

		[NotNull]
		public static IEnumerable<string> PdfFileTypes
		{
			get
			{
				return _pdfFileTypes;
			}
		}

		private static readonly string[] _htmlFileTypes = new[] { ".HTM", ".HTML", ".XML", ".TXT", ".XLS", ".PPT", ".DOC", ".RTF" };

		[NotNull]
		public static IEnumerable<string> HTMLFileTypes
		{
			get
			{
				return _htmlFileTypes;
			}
		}

		private static readonly string[] _imageFileTypes = new[] { ".PNG", ".GIF", ".JPG", ".JPEG", ".BMP", ".BMPF", ".TIF", ".TIFF", ".ICO", ".CUR", ".XBM" };

		[NotNull]
		public static IEnumerable<string> ImageFileTypes
		{
			get
			{
				return _imageFileTypes;
			}
		}

		private static readonly string[] _resourceFileTypes = new[] { ".PNG_res", ".GIF_res", ".JPG_res", ".JPEG_res", ".BMP_res", ".BMPF_res", ".TIF_res", ".TIFF_res", ".ICO_res", ".CUR_res", ".XBM_res" };

		[NotNull]
		public static IEnumerable<string> ResourceFileTypes
		{
			get
			{
				return _resourceFileTypes;
			}
		}

		private static readonly string[] _remoteFileTypes = new[] { ".TCW", ".2CD", ".3DM", ".3DS", ".ASAT", ".CGM", ".DC", ".DCD", ".DGN", ".IGS", ".OBJ", ".SAT", ".SKP", ".STEP", ".STL", ".STP", ".WRZ", ".PLT", ".EPS", ".FCW" };

		[NotNull]
		public static IEnumerable<string> RemoteFileTypes
		{
			get
			{
				return _remoteFileTypes;
			}
		}

		[NotNull]
		public ReadOnlyObservableCollection<IFileSystemItem> ClipboardItems
		{
			get
			{
				return _clipboardItems.ReadOnlyCollection;
			}
		}

		[CanBeNull]
		public IDirectory CurrentDirectory
		{
			get
			{
				lock (SyncRoot)
				{
					return _currentDirectory;
				}
			}
			set
			{
				lock (SyncRoot)
				{
					_currentDirectory = value;
				}
			}
		}

		[NotNull]
		public ReadOnlyObservableCollection<IFileSystemItem> CurrentFolderItems
		{
			get;
			private set;
		}

		/// <summary>
		/// Yields the local file system first, if set, then each cloud file system in list order.
		/// </summary>
		public IEnumerable<IFileSystem> FileSystems
		{
			get
			{
				if (_localFileSystem != null)
				{
					yield return _localFileSystem;
				}

				foreach (CloudFileSystemBase cloudFileSystem in _cloudFileSystems)
				{
					yield return cloudFileSystem;
				}
			}
			set
			{
				SetFileSystems(value);
			}
		}

		public IEnumerable<string> SupportedFileTypes
		{
			get
			{
				return _supportedFileTypes;
			}
			// A null value leaves the list empty. Otherwise entries are upper-cased and
			// deduplicated, so ".dwg" and ".DWG" become one ".DWG", which IsSupported matches
			// against upper-cased extensions.
			set
			{
				_supportedFileTypes.Clear();

				if (value == null)
				{
					return;
				}

				_supportedFileTypes.AddRange(value.Select(t => t.ToUpperInvariant()).Distinct());
			}
		}

		[NotNull]
		public object SyncRoot
		{
			get
			{
				return _syncRoot;
			}
		}

		#endregion

		#region Methods

		public void ClearClipboard()
		{
			lock (SyncRoot)
			{
				_clipboardItems.Clear();
			}
		}

		/// <summary>
		/// Replaces the whole clipboard; the nested lock taken by ClearClipboard is allowed because
		/// Monitor locks are reentrant on the same thread.
		/// </summary>
		public void Copy(IEnumerable<IFileSystemItem> fileSystemItems)
		{
			lock (SyncRoot)
			{
				ClearClipboard();
				_clipboardItems.AddRange(fileSystemItems);
				_moveClipboardItems = false;
			}
		}

		/// <summary>
		/// The task targets the directory that is current at this call, not at the time the task
		/// runs.
		/// </summary>
		[NotNull]
		public CreateFolderTask CreateFolder([NotNull] string folderName)
		{
			lock (SyncRoot)
			{
				return new CreateFolderTask(CurrentDirectory, folderName);
			}
		}

		public void Cut(IEnumerable<IFileSystemItem> fileSystemItems)
		{
			lock (SyncRoot)
			{
				ClearClipboard();
				_clipboardItems.AddRange(fileSystemItems);
				_moveClipboardItems = true;
			}
		}

		[NotNull]
		public DeleteFilesTask Delete([NotNull] IEnumerable<IFileSystemItem> items)
		{
			lock (SyncRoot)
			{
				DeleteFilesTask task = new DeleteFilesTask(items);
				// When the deletion completes, clipboard items that no longer exist are dropped.
				task.Completed += UpdateClipboardItems;
				return task;
			}
		}

		[NotNull]
		public PasteFilesTask PasteClipboardItems()
		{
			lock (SyncRoot)
			{
				PasteFilesTask task;
				// A cut is consumed by one paste, because the clipboard is emptied once the move
				// task is built. A copy stays on the clipboard so it can be pasted again.
				if (_moveClipboardItems)
				{
					task = new MoveFilesTask(_clipboardItems, CurrentDirectory);
					_clipboardItems.Clear();
				}
				else
				{
					task = new CopyFilesTask(_clipboardItems, CurrentDirectory, _fileCopyNameSuffix);
				}

				return task;
			}
		}

		/// <summary>
		/// The list is cleared first in every case. Returns true with an empty list when no
		/// directory is set, and false if reading the directory throws. Setting CurrentDirectory
		/// alone does not update the list.
		/// </summary>
		public bool Refresh()
		{
			lock (SyncRoot)
			{
				_items.Clear();

				if (_currentDirectory == null)
				{
					return true;
				}

				try
				{
					_items.AddRange(_currentDirectory.GetItems().Where(IsSupported));
				}
				catch
				{
					return false;
				}

				// Cloud roots are added only at the root of the local file system, and only for
				// storages that are connected.
				if (_showCloudStorages && _currentDirectory.IsRoot && _currentDirectory.FileSystem == _localFileSystem)
				{
					_items.AddRange(_cloudFileSystems.Where(s => s.IsConnected).Select(s => s.RootDirectory).Cast<IFileSystemItem>());
				}

				return true;
			}
		}

		[NotNull]
		public RenameFilesTask Rename([NotNull] IEnumerable<IFileSystemItem> fileSystemItems)
		{
			lock (SyncRoot)
			{
				RenameFilesTask task = new RenameFilesTask(fileSystemItems);
				task.Completed += UpdateClipboardItems;
				return task;
			}
		}

		[NotNull]
		public RenameFilesTask RenameNewFolder([NotNull] IDirectory newFolder)
		{
			lock (SyncRoot)
			{
				RenameFilesTask task = new RenameFilesTask(newFolder);
				task.Completed += UpdateClipboardItems;
				return task;
			}
		}

		/// <summary>
		/// Hidden items are dropped and any other directory passes. Any remaining item is treated
		/// as a file and kept only if its upper-cased extension is a supported type.
		/// </summary>
		private bool IsSupported(IFileSystemItem fileSystemItem)
		{
			if (fileSystemItem.IsHidden)
			{
				return false;
			}

			var directory = fileSystemItem as IDirectory;
			if (directory != null)
			{
				return true;
			}

			var file = (IFile)fileSystemItem;
			string fileExtension = file.Extension.ToUpperInvariant();
			return _supportedFileTypes.Contains(fileExtension);
		}

		private void UpdateClipboardItems(object sender, EventArgs args)
		{
			lock (SyncRoot)
			{
				// Iterates over a snapshot, because removing items from the collection while
				// enumerating it would throw.
				foreach (IFileSystemItem clipboardItem in _clipboardItems.ToList())
				{
					// Refreshed first so that Exists reflects the file system after the task
					// changed it.
					clipboardItem.Refresh();

					if (clipboardItem.Exists)
					{
						continue;
					}

					_clipboardItems.Remove(clipboardItem);
				}
			}
		}

		#endregion
	}
}
