/*
 * Shows one cloud file system as a folder list to browse and pick an upload location from.
 * Initialize builds a FileManager over the given file system, creates the async update command and
 * opens the root. After that, every directory change and every refresh-timer tick runs Update,
 * which reloads the FileManager, lists the current folder with directories ahead of files, and
 * puts a newly built DataSource in place on the main thread. Clicking a directory item goes
 * through SelectedItem into ChangeDirectory, which also re-raises the breadcrumb properties.
 * Initialize must run before nearly any other member is read, because they go through
 * _fileManager, _rootDirectory or _updateAsyncCommand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;
using Cirrious.CrossCore;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.Collections;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Timer = System.Timers.Timer;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Cloud
{
    public class CloudFileManagerViewModel : ViewModelBase, IListItemViewModel, IDirectoryNavigator, IObservableCollectionDataSource
    {
        #region Fields

        /// <summary>
        /// Each of these commands is created the first time its property is read and reused after
        /// that.
        /// </summary>
        private ICommand _rootDirectoryCommand;
        private ICommand _parentDirectoryCommand;
        private ICommand _currentDirectoryCommand;
        private ICommand _itemClikCommand;

        /// <summary>
        /// Taken around the whole body of Update, so only one refresh builds the list at a time,
        /// whether navigation or the timer started it.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Created in Initialize. ChangeDirectory and the timer handler both call DoExecute on it,
        /// so neither can run before Initialize.
        /// </summary>
        private AsyncCommand _updateAsyncCommand;

        private FileManager _fileManager;

        /// <summary>
        /// The highlighted item. The SelectedItem setter keeps its Selected flag in step with this
        /// field.
        /// </summary>
        private IListItemModel _selectedItem;
        private ObservableCollection<IListItemModel> _dataSource;

        private bool _isUpdating;

        /// <summary>
        /// Milliseconds between automatic refreshes, as used by System.Timers.Timer. The timer is
        /// created on the first positive value and kept for later restarts.
        /// </summary>
        private int _refreshInterval;

        private Timer _refreshTimer;

        /// <summary>
        /// Root of the file system passed to Initialize. The root breadcrumb and
        /// CurrentTextVisibility both compare against it.
        /// </summary>
        private IDirectory _rootDirectory;

        #endregion

        #region Constructors

        public CloudFileManagerViewModel()
        {
            this.TitleText = "Upload To";
        }

        #endregion        

        #region IDirectoryNavigation members

        public string RootDirectoryText
        {
            // Valid only after Initialize has set _rootDirectory.
            get { return _rootDirectory.Name; }
        }
        
        [CanBeNull]
        public string ParentDirectoryText
        {
            get
            {
                // Null when there is no current directory, no parent, or the parent is the root,
                // so the root appears only through RootDirectoryText. For Root/Docs/Reports this
                // gives "Docs"; for Root/Docs it gives null.
                return _fileManager.CurrentDirectory != null &&
                       _fileManager.CurrentDirectory.Parent != null &&
                       !_fileManager.CurrentDirectory.Parent.IsRoot ?
                       _fileManager.CurrentDirectory.Parent.Name :
                       null;
            }
        }

        [CanBeNull]
        public string CurrentDirectoryText
        {
            get
            {
                return _fileManager.CurrentDirectory == null ? null :
                    _fileManager.CurrentDirectory.Name;
            }
        }

        public ICommand RootDirectoryCommand
        {
            get
            {
                // Goes back to the root captured in Initialize and ignores the command arguments.
                return _rootDirectoryCommand ?? (
                    _rootDirectoryCommand = new Command(
                        arguments => this.ChangeDirectory(_rootDirectory)));
            }
        }

        public ICommand ParentDirectoryCommand
        {
            get
            {
                return _parentDirectoryCommand ?? (
                    _parentDirectoryCommand = new Command(arguments =>
                                                              {
                                                                  ChangeDirectory(CurrentDirectory.Parent);
                                                              }));
            }
        }
        
        public ICommand CurrentDirectoryCommand
        {
            get
            {
                return _currentDirectoryCommand ?? (
                    _currentDirectoryCommand = new Command(arguments => { }));
            }
        }

        public ICommand SayToParentItemClickedCommand{ get; set; }

        #endregion

        #region IObservableCollectionDataSource

        public ObservableCollection<IListItemModel> DataSource
        {
            get { return _dataSource; }
            private set
            {
                _dataSource = value;
                // Update replaces the collection as a whole instead of editing it, so this
                // notification is the only signal bindings get that the listing changed.
                this.RaisePropertyChanged(() => DataSource);
            }
        }

        #endregion

        #region ListItemCollectionView

        public ICommand ItemClickCommand
        {
            get
            {
                return _itemClikCommand ?? (
                    _itemClikCommand = new Command(
                        arguments =>
                            {
                                // Only the first argument is used. An empty argument list or a
                                // null first argument leaves the selection as it is, and Cast
                                // throws if an argument is not an IListItemModel.
                                IListItemModel clickedItem = arguments.Cast<IListItemModel>().FirstOrDefault();
                                if (clickedItem == null)
                                {
                                    return;
                                }

                                SelectedItem = clickedItem;
                            }));
            }
        }

        public IListItemModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Assigning the current item again does nothing, so clicking the selected item
                // does not open it a second time.
                if (_selectedItem == value)
                {
                    return;
                }

                // The previous item is unmarked before the new one is marked, so at most one item
                // carries Selected.
                if (_selectedItem != null)
                {
                    _selectedItem.Selected = false;
                    _selectedItem = null;
                }

                _selectedItem = value;
                // Clearing the selection only sends the notification; nothing is marked and no
                // navigation happens.
                if (_selectedItem == null)
                {
                    this.RaisePropertyChanged(() => SelectedItem);
                    return;
                }

                _selectedItem.Selected = true;
                var itemModel = _selectedItem as CloudListItemModel;
                // Selecting a directory item opens it. ChangeDirectory then builds a new
                // DataSource, so the selected model belongs to the previous listing.
                if (itemModel != null && itemModel.IsDirectory)
                {
                    ChangeDirectory((IDirectory)itemModel.FileSystemItem);
                }
                else
                {
                    _selectedItem.Selected = true;
                }

                this.RaisePropertyChanged(() => SelectedItem);
            }
        }

        #endregion

        #region FileManagerTab

        public bool IsUpdating
        {
            get { return _isUpdating; }

            set
            {
                if (_isUpdating == value)
                {
                    return;
                }

                _isUpdating = value;
                this.RaisePropertyChanged(() => IsUpdating);
            }
        }

        #endregion

        #region FileManagerNavigation

        public IDirectory CurrentDirectory
        {
            get { return _fileManager.CurrentDirectory; }
        }

        public int RefreshInterval
        {
            get { return _refreshInterval; }
            set
            {
                _refreshInterval = value;

                // A positive value starts the timer, creating it with this interval if none exists
                // yet. Zero or less stops it and detaches the handler, and returns early if no
                // timer was ever created.
                if (value > 0)
                {
                    if (_refreshTimer == null)
                    {
                        _refreshTimer = new Timer(RefreshInterval);
                    }

                    _refreshTimer.Elapsed += RefreshTimerOnElapsed;
                    _refreshTimer.Start();
                }
                else
                {
                    if (_refreshTimer == null)
                    {
                        return;
                    }

                    _refreshTimer.Stop();
                    _refreshTimer.Elapsed -= RefreshTimerOnElapsed;
                }
            }
        }
        
        public bool ParentTextVisibility
        {
            get
            {
                // Hidden whenever ParentDirectoryText is null: at the root, one level below it, or
                // when there is no current directory.
                return ParentDirectoryText != null;
            }
        }

        public bool CurrentTextVisibility
        {
            get
            {
                // Reference comparison, false only while the root object from Initialize is itself
                // the current directory.
                return _fileManager.CurrentDirectory != _rootDirectory;
            }
        }

        #endregion

        #region Methods

        public void Initialize(IFileSystem fileSystem, IEnumerable<string> fileTypes)
        {
            // The one-element array means this manager sees only the cloud file system passed in.
            _fileManager = new FileManager(fileTypes, string.Empty, new[] { fileSystem }, false);

            // Has to exist before ChangeDirectory below, which executes it.
            _updateAsyncCommand = new AsyncCommand(Update);

            _rootDirectory = fileSystem.RootDirectory;

            // First listing of the root. RootDirectoryText is raised separately because
            // ChangeDirectory notifies only the parent and current texts.
            ChangeDirectory(_rootDirectory);
            this.RaisePropertyChanged(() => RootDirectoryText);

            // 5000 ms, so the listing reloads every five seconds until RefreshInterval is set to
            // zero or less.
            RefreshInterval = 5000;
        }

        private void Update(object[] arguments)
        {

            _updateAsyncCommand.ReportProgress(() =>
                                                   {
                                                       lock (_syncRoot)
                                                       {
                                                           IsUpdating = true;

                                                           // Reloads the current directory's contents before
                                                           // CurrentFolderItems is read.
                                                           _fileManager.Refresh();

                                                           // Directories come first, then files, each group
                                                           // keeping the FileManager's order. For example,
                                                           // [a.txt, Docs, b.pdf] becomes [Docs, a.txt, b.pdf].
                                                           var folders = new List<IFileSystemItem>();
                                                           var files = new List<IFileSystemItem>();
                                                           foreach (
                                                               IFileSystemItem fileSystemItem in
                                                                   _fileManager.CurrentFolderItems)
                                                           {
                                                               if (fileSystemItem is IDirectory)
                                                               {
                                                                   folders.Add(fileSystemItem);
                                                               }
                                                               else
                                                               {
                                                                   files.Add(fileSystemItem);
                                                               }
                                                           }

                                                           var dataSource = new ObservableCollection<IListItemModel>();
                                                           foreach (IFileSystemItem folder in folders)
                                                           {
                                                               // Each entry is a CloudListItemModel from
                                                               // ExportDataService with FileSystemItem set. The
                                                               // SelectedItem setter reads FileSystemItem to spot
                                                               // directories and open them.
                                                               var restItemModel = ExportDataService.GetIListItemModel<CloudListItemModel>(folder);
                                                               restItemModel.FileSystemItem = folder;
                                                               dataSource.Add(restItemModel);
                                                           }
                                                           foreach (IFileSystemItem file in files)
                                                           {
                                                               var restItemModel = ExportDataService.GetIListItemModel<CloudListItemModel>(file);
                                                               restItemModel.FileSystemItem = file;
                                                               dataSource.Add(restItemModel);
                                                           }

                                                           // Only the property assignment is sent to the main
                                                           // thread, because it raises the change notification
                                                           // the view is bound to.
                                                           this.InvokeOnMainThread(() => DataSource = dataSource);

                                                           IsUpdating = false;
                                                       }
                                                   });
        }

        private void ChangeDirectory(IDirectory newDirectory)
        {
            // The directory is set before the refresh is started so Update lists the new folder.
            // The properties that depend on CurrentDirectory are then re-raised.
            _fileManager.CurrentDirectory = newDirectory;

            _updateAsyncCommand.DoExecute();
            this.RaisePropertyChanged(() => ParentDirectoryText);
            this.RaisePropertyChanged(() => CurrentDirectoryText);
            this.RaisePropertyChanged(() => ParentTextVisibility);
            this.RaisePropertyChanged(() => CurrentTextVisibility);
        }

        private void RefreshTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // Timer ticks use the same async command as navigation, so periodic and navigation
            // refreshes both go through the lock in Update.
            _updateAsyncCommand.DoExecute();
        }

        #endregion
    }
}
