/*
 * Runs an export popover as a wizard over four child view models: a destination list, a contacts
 * group, an export-type list and a cloud file browser. Each child reports a clicked item through
 * NextCommand. OnNextCommand then checks the current step to choose the next one, and pushes the
 * step it leaves onto _previousViewModels so Back can pop it. Mail exports close the popover and
 * send at once. Cloud exports pass the destination's text to
 * CloudSettingsManager.CheckAuthorization and move to the browser only inside its callback. The
 * commands and button visibilities all test CurrentViewModel, so every step change goes through
 * its setter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Business.ViewModels.Cloud;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Commands;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class NavigationViewModel : ViewModelBase
    {
        #region members

        private readonly ExportActionHandler _exportActionHandler;
        private readonly DestinationViewModel _destinationViewModel;
        private readonly ExportTypeItemViewModel _exportTypeItemViewModel;
        private readonly PeopleGroupViewModel _peopleGroupViewModel;
        private readonly CloudFileManagerViewModel _cloudFileManagerViewModel;
        /// <summary>
        /// Holds the steps left by going forward, newest on top; Back pops one, and Disconnect
        /// unwinds it back to the destination step.
        /// </summary>
        private readonly Stack<ViewModelBase> _previousViewModels;
        /// <summary>
        /// One instance runs authorization for both the cloud-storage Next path and Disconnect.
        /// </summary>
        private readonly CloudSettingsManager _cloudSettingsManager = new CloudSettingsManager();

        /// <summary>
        /// Set when a destination is chosen. The Next, Disconnect and Done paths read it, so they
        /// assume the destination step has already run.
        /// </summary>
        private ExportDestinationInfo _destinationInfo;
        private ExportFileType _exportFileType;
        /// <summary>
        /// Stored only by the cloud-storage path; Disconnect reuses its Extension to reopen the
        /// browser.
        /// </summary>
        private ExportItem _exportItem;
        private DelegateCommand _backCommand;
        private DelegateCommand _nextCommand;
        private ViewModelBase _currentModel;
        private DelegateCommand _doneCommand;
        private DelegateCommand _disconnectCommand;

        #endregion members

        public NavigationViewModel()
        {
            _previousViewModels = new Stack<ViewModelBase>();
            _exportActionHandler = new ExportActionHandler();
            // Each list child gets NextCommand as its item-click callback, so a click in any list
            // re-enters OnNextCommand with the clicked item as the parameter.
            _destinationViewModel = new DestinationViewModel{SayToParentItemClickedCommand = NextCommand};
            _exportTypeItemViewModel = new ExportTypeItemViewModel{SayToParentItemClickedCommand = NextCommand};
            _cloudFileManagerViewModel = new CloudFileManagerViewModel{SayToParentItemClickedCommand = NextCommand};
            // The people group gets the command as NextCommand instead; OnNextCommand replaces it
            // with null in contacts-management mode.
            _peopleGroupViewModel = new PeopleGroupViewModel{NextCommand = NextCommand};
            // Starting at the destination step keeps _destinationInfo unread while it is still
            // null, because NextCommandCanExecute short-circuits on the step check.
            CurrentViewModel = _destinationViewModel;
        }

        #region properties

        public ViewModelBase CurrentViewModel
        {
            get { return _currentModel; }
            set
            {
                // Setting the same step again is ignored, which avoids repeat notifications; a
                // null value would fail on TitleText below.
                if (_currentModel == value)
                    return;

                _currentModel = value;

                // The popover title follows the active child.
                TitleText = _currentModel.TitleText;

                // The visibility properties are computed from these CanExecute results, so both
                // the command notifications and the property notifications must follow each step
                // change.
                BackCommand.NotifyCanExecuteChanged();
                NextCommand.NotifyCanExecuteChanged();
                DoneCommand.NotifyCanExecuteChanged();
                RaisePropertyChanged(() => BackButtonVisibility);
                RaisePropertyChanged(() => NextButtonVisibility);
                RaisePropertyChanged(() => DoneButtonVisibility);
                RaisePropertyChanged(() => DisconnectButtonVisibility);
                RaisePropertyChanged(() => CloseButtonVisibility);
            }
        }

        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ??
                       (_backCommand =
                        new DelegateCommand(BackCommandExecute, BackCommandCanExecute));
            }
        }

        public DelegateCommand NextCommand
        {
            get
            {
                return _nextCommand ??
                       (_nextCommand =
                        new DelegateCommand(OnNextCommand, NextCommandCanExecute));
            }
        }

        public DelegateCommand DoneCommand
        {
            get
            {
                return _doneCommand ??
                       (_doneCommand =
                        new DelegateCommand(OnDoneCommand, DoneCommandCanExecute));
            }
        }

        public DelegateCommand DisconnectCommand
        {
            get
            {
                return _disconnectCommand ??
                       (_disconnectCommand =
                       new DelegateCommand(OnDisconnectCommand));
            }
        }

        public bool NextButtonVisibility
        {
            get{return NextCommand.CanExecute(null);}
        }

        public bool BackButtonVisibility
        {
            get { return BackCommand.CanExecute(null); }
        }

        public bool DoneButtonVisibility
        {
            get { return DoneCommand.CanExecute(null); }
        }

        public bool DisconnectButtonVisibility
        {
            // True only on the cloud browser step.
            get { return DoneCommand.CanExecute(null) && CurrentViewModel == _cloudFileManagerViewModel; }
        }

        public bool CloseButtonVisibility
        {
            get
            {
                // Close and Done are alternatives: Close shows exactly when Done is unavailable,
                // which is on every step except the cloud browser.
                return !DoneButtonVisibility;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Disconnects the chosen cloud account, rewinds the wizard to the destination step and
        /// runs authorization again for the same destination.
        /// </summary>
        private void OnDisconnectCommand(object obj)
        {
            CloudFileSystemBase fileSystem;
            try
            {
                // The file system is looked up by the destination's text. A lookup that throws, or
                // a cast to CloudFileSystemBase that fails, ends the command with no change.
                fileSystem = (CloudFileSystemBase)InstanceResolver.Resolve<IFileSystem>(_destinationInfo.Text);
            }
            catch
            {
                return;
            }

            if (fileSystem.IsConnected)
            {
                fileSystem.Disconnect();
            }

            BackCommand.NotifyCanExecuteChanged();
            // Pops until the destination step. From the browser the stack holds the destination
            // and export-type steps, so two pops empty it.
            while (BackCommandCanExecute(null))
            {
                BackCommandExecute(null);
            }
            // Inside the callback the destination step is pushed before the browser shows, so Back
            // from the reopened browser returns straight to destination choice. _exportItem must
            // already be set by an earlier cloud Next.
            _cloudSettingsManager.CheckAuthorization(_destinationInfo.Text,
                                                     delegate(CloudFileSystemBase fs)
                                                     {
                                                         _cloudFileManagerViewModel.Initialize(fs, new[]{_exportItem.Extension});
                                                         _previousViewModels.Push(CurrentViewModel);
                                                         Mvx.Resolve<IUserInteraction>().ShowNextFragment(_cloudFileManagerViewModel);
                                                         CurrentViewModel = _cloudFileManagerViewModel;
                                                     });
        }

        private void OnNextCommand(object obj)
        {
            // The current step decides how obj is read: as an ExportDestinationInfo here, not at
            // all on the contacts step, and as an ExportItem on the export-type step.
            if (CurrentViewModel == _destinationViewModel)
            {
                _destinationInfo = ((ExportDestinationInfo)obj);
                _previousViewModels.Push(CurrentViewModel);
                // Managing contacts turns the group into an edit view with no Next callback, so
                // the wizard ends at this step.
                _peopleGroupViewModel.IsEditMode = _destinationInfo.DestinationType == ExportDestinationType.ManageContacts;
                _peopleGroupViewModel.NextCommand = _peopleGroupViewModel.IsEditMode ? null : NextCommand;
                Mvx.Resolve<IUserInteraction>().ShowNextFragment(_peopleGroupViewModel);
                CurrentViewModel = _peopleGroupViewModel;
            }
            else if (CurrentViewModel == _peopleGroupViewModel)
            {
                Mvx.Resolve<IUserInteraction>().ShowNextFragment(_exportTypeItemViewModel);
                CurrentViewModel = _exportTypeItemViewModel;
            }
            else if (CurrentViewModel == _exportTypeItemViewModel)
            {
                // Mail finishes here: the popover closes first, then the chosen file type is sent
                // with the selected mail addresses.
                if (_destinationInfo.DestinationType == ExportDestinationType.Mail)
                {
                    ClosePopover(null);
                    _exportFileType = ((ExportItem)obj).FileType;
                    List<string> recipients = null;
                    if (_peopleGroupViewModel != null)
                    {
                        recipients = _peopleGroupViewModel.GetSelectedMail();
                    }
                    _exportActionHandler.SendEmail(_exportFileType, recipients);
                }
                else if (_destinationInfo.DestinationType == ExportDestinationType.CloudStorage)
                {
                    // Cloud storage waits for authorization. obj is captured and read only in the
                    // callback, which pushes the export-type step and shows the browser
                    // initialized with the item's extension.
                    _cloudSettingsManager.CheckAuthorization(_destinationInfo.Text,
                                                             delegate(CloudFileSystemBase fileSystem)
                                                             {
                                                                 var exportItem = ((ExportItem)obj);
                                                                 _exportFileType = exportItem.FileType;
                                                                 _exportItem = exportItem;
                                                                 _cloudFileManagerViewModel.Initialize(fileSystem, new[] { exportItem.Extension });
                                                                 _previousViewModels.Push(CurrentViewModel);
                                                                 Mvx.Resolve<IUserInteraction>().ShowNextFragment(_cloudFileManagerViewModel);
                                                                 CurrentViewModel = _cloudFileManagerViewModel;
                                                             });
                }
            }
        }

        private bool BackCommandCanExecute(object obj)
        {
            return CurrentViewModel != _destinationViewModel;
        }

        private void BackCommandExecute(object obj)
        {
            // With an empty stack there is no earlier step, so Back does nothing.
            if (!_previousViewModels.Any())
                return;

            if (CurrentViewModel == _cloudFileManagerViewModel)
            {
                // Leaving the browser sets its RefreshInterval to 0 before the pop.
                _cloudFileManagerViewModel.RefreshInterval = 0;
            }

            var prevModel = _previousViewModels.Pop();
            Mvx.Resolve<IUserInteraction>().ShowPreviousFragment(prevModel);
            CurrentViewModel = prevModel;
        }

        private void OnDoneCommand(object obj)
        {
            // Sends the chosen file type to the browser's current directory together with the
            // selected mail addresses. The popover is closed by the callback passed in, not here.
            _exportActionHandler.SendToCloud(_exportFileType, _cloudFileManagerViewModel.CurrentDirectory,false,()=>ClosePopover(null), _peopleGroupViewModel.GetSelectedMail());
        }

        private bool NextCommandCanExecute(object obj)
        {
            // Only the contacts step moves on without an item, and not when managing contacts.
            return CurrentViewModel == _peopleGroupViewModel && _destinationInfo.DestinationType != ExportDestinationType.ManageContacts;
        }

        private bool DoneCommandCanExecute(object obj)
        {
            return CurrentViewModel == _cloudFileManagerViewModel;
        }
        #endregion
    }

    /// <summary>
    /// First wizard step: lists the destinations from ExportDataService and forwards a clicked item
    /// to the parent. The parent casts that item to ExportDestinationInfo, so every item handed on
    /// must be one.
    /// </summary>
    public class DestinationViewModel : ViewModelBase,IListItemViewModel, IListDataSource
    {
        private readonly List<IListItemModel> _dataSource; 
        private ICommand _itemClickCommand;
        private IListItemModel _selectedItem;

        public DestinationViewModel()
        {
            TitleText = "Share/Connect";
            _dataSource = ExportDataService.GetDestinationItems();
        }
        public ICommand SayToParentItemClickedCommand
        {
            get;
            set;
        }
        public ICommand ItemClickCommand
        {
            get
            {
                return _itemClickCommand ??
                       (_itemClickCommand =
                               new Command(
                                   delegate(object[] arguments)
                                   {
                                       // Only the first argument counts: an empty array, or a
                                       // first element that is null, ends the click. Cast is lazy,
                                       // so FirstOrDefault converts just that first element.
                                       if (!arguments.Any())
                                           return;

                                       IListItemModel itemModel = arguments.Cast<IListItemModel>().FirstOrDefault();

                                       if (itemModel == null)
                                           return;

                                       // The parent is told before SelectedItem changes, so the
                                       // step switch happens while the old item is still marked.
                                       if (SayToParentItemClickedCommand != null)
                                           SayToParentItemClickedCommand.Execute(itemModel);

                                       SelectedItem = itemModel;
                                   }));
            }
        }

        public IListItemModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Clears the old item's Selected flag and sets the new one's. A null value is not
                // handled and would fail on the Selected write.
                if (_selectedItem == value)
                    return;

                if(_selectedItem!=null)
                    _selectedItem.Selected = false;
                _selectedItem = value;
                _selectedItem.Selected = true;

            }
        }

        public IList<IListItemModel> DataSource
        {
            get { return _dataSource; }
        }
    }
}
