/*
 * Backs the contact list popover, which shows the user's contacts either as one flat list or split
 * into groups, and lets the user check, search, edit and remove them. UpdateItems loads contact
 * wrappers from the repository asynchronously, wraps them as ContactItem objects, caches them per
 * mode and hands them to Refresh. Refresh runs them through FSGController's filtering, sorting and
 * grouping and publishes DataSource or GroupDataSource. Search and filter changes reuse the cache
 * instead of reloading. Events from items, groups and the two child view models all come back
 * through OnPropertyChanged, which confirms removals, saves the repository and reloads both this
 * list and the address book.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.Commands;
using Velrilin.Design.TurboViewer.Framework.Contacts;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
using Cirrious.CrossCore;
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class PeopleGroupViewModel : PopoverViewModel<ContactItem>
    {
        #region Private

        /// <summary>
        /// Resolved once in the constructor; every load, removal and save goes through it.
        /// </summary>
        private readonly TsContactRepository _contactRepository;

        private ObservableCollection<ContactItem> _dataSource;
        /// <summary>
        /// Cache of the last flat load, kept so that filtering can rebuild the list without a
        /// repository call; null until the first flat load finishes.
        /// </summary>
        private IEnumerable<ContactItem> _repositoryContactItems;
        /// <summary>
        /// Cache of the last grouped load. It is separate from the flat cache, so switching modes
        /// leaves both in place, and GetSelectedMail reads the checks from whichever one matches
        /// the current mode.
        /// </summary>
        private IEnumerable<ContactItem> _repositoryGroupContactItems;

        private ObservableCollection<GroupItem> _groupDataSource;

        private CommandBase _addGroupCommand;
        private CommandBase _addContactCommand;
        private DelegateCommand _itemClickCommand;
        private DelegateCommand _groupClickCommand;
        private AsyncCommand _groupAvailableCommand;
        private GroupViewModel _groupViewModel;

        /// <summary>
        /// Set to false when a load starts and to true by Refresh once a data source has been
        /// rebuilt; GroupAvailable only triggers a reload while this is true.
        /// </summary>
        private bool _loaded;

        private bool _groupAvailable;

        private AddressBookViewModel _addressBookViewModel;

        private bool _isEditMode;

        /// <summary>
        /// Only used inside SelectAll, as the "anything checked" flag from which the new check
        /// state is derived.
        /// </summary>
        private bool _selectAll;
        private CommandBase _selectAllCommand;

    	private CommandBase _nextCommand;

        #endregion

        #region Constructor

        public PeopleGroupViewModel()
        {
            // Registers this instance as the current contact manager view model before any other
            // setup runs.
            Mvx.Resolve<IContactManager>().CurrentContactManagerViewModel = this;
            // Repository
            _contactRepository = InstanceResolver.Resolve<TsContactRepository>();

            // Register search patterns
            FSGController.RegisterPatterns("Name", ContactWrapper.NameProperty);
            // Space search
            FSGController.SetSpaceSensitivity(false);

            // Default Sort
            FSGController.SetSortingQuery(
                ContactWrapper.NameProperty, ContactWrapper.NameProperty, true, true);

            // Default Grouping
            FSGController.SetGroupingQuery(
                ContactWrapper.GroupNameProperty);

            ((CommandBase) Filter).Executed += FilterOnExecuted;
            // Reading these properties creates the child view models lazily, so both exist from
            // here on; OnPropertyChanged and the removal callbacks rely on _addressBookViewModel
            // being set.
            GroupViewModel.PropertyChanged += OnPropertyChanged;
            AddressBookViewModel.PropertyChanged += OnPropertyChanged;

            // Runs while GroupAvailable still holds its default false, so the first load is the
            // flat list.
            UpdateItems();

            TitleText = "My Contacts";
            // Loaded was set to false at the start of UpdateItems, so unless the load has already
            // completed, this assignment only stores the flag and does not reload.
            GroupAvailable = false;
        }

        #endregion

        #region Properties

        public ICommand AddContactCommand
        { get { return _addContactCommand ?? (_addContactCommand = new CommandBase(obj => Mvx.Resolve<IContactManager>().ShowViewModel(AddressBookViewModel))); } }

        public ICommand AddGroupCommand
        {
			// Clears the group name first, so the group editor opens blank, then shows it through
			// the contact manager.
			get { return _addGroupCommand ?? (_addGroupCommand = new CommandBase(obj =>
				{
					GroupViewModel.SetGroupName(string.Empty);
					Mvx.Resolve<IContactManager>().ShowViewModel(GroupViewModel);
				})); }
        }

		public ICommand NextCommand { get; set; }

		/// <summary>
		/// Forwards to NextCommand, which is assigned from outside this class, always passing null
		/// as the parameter.
		/// </summary>
		public ICommand GoNextCommand 
		{ get { return _nextCommand ?? (_nextCommand = new CommandBase(obj => NextCommand.Execute(null))); } }

        public ICommand SelectAllCommand
        {
            get { return _selectAllCommand ?? (_selectAllCommand = new CommandBase(SelectAll)); }
        }

        /// <summary>
        /// Toggles checks across the list shown now. Flat mode: if any contact is checked, all are
        /// unchecked; if none are, all are checked (2 of 5 checked gives 0 of 5; 0 of 5 gives 5 of
        /// 5). Grouped mode: if any GroupItem itself is checked, every contact in every group is
        /// checked; otherwise the result depends on whether any contact inside the groups is
        /// checked, the same way as in flat mode.
        /// </summary>
        private void SelectAll(object[] obj)
        {
            if (GroupAvailable)
            {
                _selectAll = GroupDataSource.Any(i => i.Checked);
                if (_selectAll)
                {
                    foreach (var group in GroupDataSource)
                    {
                        foreach (var groupItem in group)
                        {
                            groupItem.Checked = _selectAll;
                        }
                    }
                }
                else
                {
                    foreach (var groupViewModel in GroupDataSource)
                    {
                        // Stops at the first group that holds a checked contact, so _selectAll
                        // ends true exactly when at least one contact in any group is checked.
                        _selectAll = groupViewModel.Any(i => i.Checked);
                        if (_selectAll)
                        {
                            break;
                        }
                    }

                    foreach (var group in GroupDataSource)
                    {
                        foreach (var groupItem in group)
                        {
                            groupItem.Checked = !_selectAll;
                        }
                    }
                }
               
            }
            else
            {
                _selectAll = DataSource.Any(i => i.Checked);
                foreach (var ContactItem in DataSource)
                {
                    ContactItem.Checked = !_selectAll;
                }
            }
        }

        public ICommand ItemClickCommand
        {
            get { return _itemClickCommand ?? (_itemClickCommand = new DelegateCommand(ContactClickCommandExecute)); }
        }

        public ICommand GroupClickCommand
        {
            get { return _groupClickCommand ?? (_groupClickCommand = new DelegateCommand(GroupClickCommandExecute)); }
        }

		public ICommand GroupAvailableCommand
		{
			get { return _groupAvailableCommand ?? (_groupAvailableCommand = new AsyncCommand(obj => 
			{
				// The toggle goes through ReportProgress; the GroupAvailable setter then re-sorts
				// and reloads if a list is already loaded.
				_groupAvailableCommand.ReportProgress(() => { GroupAvailable = !GroupAvailable; });
			})); }
		}

        public GroupViewModel GroupViewModel
        {
            get { return _groupViewModel ?? (_groupViewModel = new GroupViewModel()); }
        }

        public AddressBookViewModel AddressBookViewModel
        {
            get { return _addressBookViewModel ?? (_addressBookViewModel = new AddressBookViewModel()); }
        }

        public bool Loaded
        {
            get { return _loaded; }
            set
            {
                _loaded = value;
                RaisePropertyChanged(() => Loaded);
            }
        }

        private string _searchText;
        /// <summary>
        /// A changed value runs the Filter command with the new text; the command's Executed event
        /// reaches FilterOnExecuted, which refreshes from the cache. An unchanged value is ignored,
        /// so no refilter happens.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (_searchText == value)
                    return;
                _searchText = value;
                ((CommandBase) Filter).DoExecute(_searchText);


                RaisePropertyChanged(() => SearchText);
            }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                if (_isEditMode == value)
                    return;
                _isEditMode = value;
                // Pushes the new mode to every current item before the view is notified.
                ChangeEditMode();
                RaisePropertyChanged(() => IsEditMode);
            }
        }

        public bool GroupAvailable
        {
            get { return _groupAvailable; }
            // There is no equal-value check, so assigning the same value still re-sorts and
            // reloads when Loaded is true.
            set
            {
                _groupAvailable = value;
                if (Loaded)
                {
                    // The sort query must change before UpdateItems, because Refresh sorts with
                    // whatever query FSGController holds at that point.
                    SetSortingAfterGroupping();
                    UpdateItems();
                }
                RaisePropertyChanged(() => GroupAvailable);
            }
        }

        /// <summary>
        /// Detaches OnPropertyChanged from the flat list's items before that list is replaced, so
        /// items that are no longer shown stop reaching this view model.
        /// </summary>
        private void UnsubscribeDatasourceCallback()
        {
            if (_dataSource == null)
                return;
            foreach (var item in DataSource)
            {
                item.PropertyChanged -= OnPropertyChanged;
            }
        }

        /// <summary>
        /// Same as the flat version, for groups: detaches each GroupItem, lets it drop its own
        /// contact subscriptions, and detaches each contact inside it.
        /// </summary>
        private void UnsubscribeGroupDatasourceCallback()
        {
            if (GroupDataSource == null)
                return;
            foreach (var g in GroupDataSource)
            {
                g.PropertyChanged -= OnPropertyChanged;
                g.UnsubscribeContactChanging();
                foreach (var contact in g)
                {
                    contact.PropertyChanged -= OnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// The getter never returns null, because it creates an empty collection on demand;
        /// assigning null therefore clears the list shown.
        /// </summary>
        public ObservableCollection<ContactItem> DataSource
        {
            get { return _dataSource ?? (_dataSource = new ObservableCollection<ContactItem>()); }
            set
            {
                // Refresh subscribes the new items before this setter runs. An item that is in
                // both the old and the new list gets a second handler there, and this call removes
                // one of the two, so every shown item ends with exactly one subscription.
                UnsubscribeDatasourceCallback();
                _dataSource = value;
                RaisePropertyChanged(() => DataSource);
            }
        }

        public ObservableCollection<GroupItem> GroupDataSource
        {
            get { return _groupDataSource ?? (_groupDataSource = new ObservableCollection<GroupItem>()); }
            set
            {
                UnsubscribeGroupDatasourceCallback();
                _groupDataSource = value;
                RaisePropertyChanged(() => GroupDataSource);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detaches from both child view models and from every item and group shown, so no event
        /// reaches this instance after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            if (AddressBookViewModel != null)
            {
                AddressBookViewModel.PropertyChanged -= OnPropertyChanged;
            }
            if (GroupViewModel!= null)
            {
                GroupViewModel.PropertyChanged -= OnPropertyChanged;
            }

            UnsubscribeDatasourceCallback();
            UnsubscribeGroupDatasourceCallback();
        }

        /// <summary>
        /// Flat mode sorts by name alone. Grouped mode sorts by group name first and then by name.
        /// Both keep FSGController's current direction instead of resetting it to ascending.
        /// </summary>
        public void SetSortingAfterGroupping()
        {
            if (!GroupAvailable)
            {
                FSGController.SetSortingQuery(ContactWrapper.NameProperty, ContactWrapper.NameProperty, FSGController.IsAscending, true);
            }
            else
            {
                FSGController.SetSortingQuery(
                    ContactWrapper.GroupNameProperty, ContactWrapper.NameProperty, FSGController.IsAscending, FSGController.IsAscending);
            }
        }

        /// <summary>
        /// Collects the addresses of the checked contacts in the current mode. Contacts without an
        /// email list, blank addresses and addresses with no email-shaped match are skipped.
        /// Duplicates are kept, and a contact with three valid addresses adds all three.
        /// </summary>
        public List<string> GetSelectedMail()
        {
            var res = new List<string>();
            // The cache of the mode on screen holds the checks. If it has never been loaded, the
            // result is empty.
            var items = GroupAvailable ? _repositoryGroupContactItems : _repositoryContactItems;
            if (items == null)
            {
                return res;
            }
            var contacts =
                items.Where(item => item.Checked).Select(item => item.Tag);
            foreach (var contact in contacts)
            {
                var emails = contact.Emails;
                if (emails == null) continue;
                foreach (var email in emails)
                {
                    var address = email.Address;
                    if (address == null || string.IsNullOrWhiteSpace(address)) continue;
                    // The pattern is not anchored, so a match anywhere in the string is enough for
                    // the whole address to be added.
                    var isEmail = Regex.IsMatch(address, @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
                    if (!isEmail) continue;
                    res.Add(address);
                }
            }
            return res;
        }

        /// <summary>
        /// Starts an asynchronous load for the current mode and returns at once. The continuation
        /// runs on the main thread, builds fresh ContactItem objects in the current edit mode,
        /// replaces that mode's cache and calls Refresh.
        /// </summary>
        public void UpdateItems()
        {
            Loaded = false;

            if (GroupAvailable)
            {
                // Grouped wrappers use FixedDisplayName as the text and are not filtered for a
                // missing contact instance, unlike the flat path below.
                _contactRepository.GetGrouppedContactWrappers().ContinueWith(result => InvokeOnMainThread(() =>
                    {
                        var collection = new List<ContactItem>();
                        var contactWrappers = result.Result;
                        foreach (var item in contactWrappers)
                        {
                            var newItem = new ContactItem(item)
                            {
                                Text = item.FixedDisplayName, 
                                EditMode = IsEditMode
                            };
                            collection.Add(newItem);
                        }
                        _repositoryGroupContactItems = collection;
                        Refresh(collection);
                    }
                ));
            }
            else
            {
                // Empties the flat list right away, so the previous contacts are not shown while
                // the new load is running.
                DataSource = null;
                _contactRepository.GetContactWrappers().ContinueWith(result => InvokeOnMainThread(() =>
                {
                    var collection = new ObservableCollection<ContactItem>();
                    var contactWrappers = result.Result;
                    foreach (var item in contactWrappers)
                    {
                        var contactInstance = item.ContactInstance;
                        // Wrappers with no contact instance are left out of the flat cache
                        // entirely, so filtering never brings them back.
                        if (contactInstance == null) continue;
                        var newItem = new ContactItem(item)
                        {
                            Text = contactInstance.DisplayName,
                            EditMode = IsEditMode
                        };
                        collection.Add(newItem);
                    }
                    _repositoryContactItems = collection;
                    Refresh(collection);
                }
                ));
            }
            
            
             
        }

        /// <summary>
        /// Pushes _isEditMode to every flat item, every group and every contact inside a group,
        /// including the data source of the mode that is not shown.
        /// </summary>
        private void ChangeEditMode()
        {
            foreach (var contactItem in DataSource)
            {
                contactItem.EditMode = _isEditMode;
            }
            foreach (var group in GroupDataSource)
            {
                group.EditMode = _isEditMode;
                foreach (var item in group)
                {
                    item.EditMode = _isEditMode;
                }
            }
        }

        /// <summary>
        /// Runs after the Filter command has executed. It reuses the current mode's cache and
        /// fetches from the repository only when that cache has never been filled.
        /// </summary>
        private void FilterOnExecuted(object sender, CommandBase.CommandEventArgs args)
        {
            if (GroupAvailable)
            {
                if (_repositoryGroupContactItems == null)
                {
                    UpdateItems();
                }
                else
                {
                    Refresh(_repositoryGroupContactItems);
                }

            }
            else
            {
                if (_repositoryContactItems == null)
                {
                    UpdateItems();
                }
                else
                {
                    Refresh(_repositoryContactItems);
                }
            }
        }

        /// <summary>
        /// Publishes the filtered, sorted and possibly grouped view of a cached collection. If
        /// FSGController returns null, nothing is replaced and Loaded keeps its value.
        /// </summary>
        private void Refresh(IEnumerable<ContactItem> collection)
        {
            var filtered = FSGController.GetFilteredAndSortedCollection(collection);

            if (filtered == null) return;

            if (GroupAvailable)
            {
                var group = FSGController.GetGrouppedCollection(filtered);
                if (@group == null) return;
                ObservableCollection<GroupItem> groupCollection = new ObservableCollection<GroupItem>();
                foreach (var gr in group)
                {
                    var groupItem = new GroupItem(gr);
                    // A group whose single entry is an empty placeholder is cleared, so the group
                    // still appears under its key but lists no contacts.
                    var toClear = gr.First().IsEmpty && gr.Count() == 1;
                    if (toClear)
                    {
                        groupItem.Clear();
                    }
                    // The group and each of its contacts report back through OnPropertyChanged;
                    // this is how RemoveGroup and RemoveContact arrive here.
                    groupItem.PropertyChanged += OnPropertyChanged;
                    groupItem.SubscribeContactChanging();
                    foreach (var item in groupItem)
                    {
                        item.PropertyChanged += OnPropertyChanged;
                    }
                    groupItem.EditMode = IsEditMode;
                    groupCollection.Add(groupItem);
                }
                // Loaded turns true before the new data source is assigned and announced.
                Loaded = true;
                GroupDataSource = groupCollection;
            }
            else
            {
                ObservableCollection<ContactItem> observableCollection = new ObservableCollection<ContactItem>();
                foreach (var item in filtered)
                {
                    observableCollection.Add(item);
                    item.PropertyChanged += OnPropertyChanged;
                }
                Loaded = true;
                DataSource = observableCollection;
            }
        }


        /// <summary>
        /// In edit mode, a tap opens the contact editor for the underlying contact; otherwise it
        /// toggles that item's check. Anything that is not a ContactItem is ignored.
        /// </summary>
        private void ContactClickCommandExecute(object obj)
        {
            var item = obj as ContactItem;
            if (item == null) return;
            if (IsEditMode)
            {
                Mvx.Resolve<IUserInteraction>().EditContact(item.Tag);
            }
            else
            {
                item.Checked = !item.Checked;
            }

            return;
        }


        /// <summary>
        /// Only acts in edit mode. A non-int argument falls back to index 0. Groups with an empty
        /// key are not opened; any other group opens the group editor preset to that group's name.
        /// </summary>
        private void GroupClickCommandExecute(object obj)
        {
            if (!IsEditMode) return;
            var index = obj is int ? (int)obj : 0;
            var groupName = _groupDataSource[index].Key;
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }
            GroupViewModel.SetGroupName(groupName);
            Mvx.Resolve<IContactManager>().ShowViewModel(GroupViewModel);
        }

        /// <summary>
        /// Shared handler for the child view models, the flat items, the groups and the contacts
        /// inside groups, dispatched on the property name.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "DoneSelected")
            {
				// Only the group editor switches to grouped mode. If a list is already loaded, the
				// setter reloads once and the UpdateItems call below starts a second load.
				if (sender is GroupViewModel)
				{
					// The list turns to grouped mode: the setter re-sorts by group and tells the view.
					GroupAvailable = true;
				}
                UpdateItems();
            }
            else if (propertyChangedEventArgs.PropertyName == "RemoveContact")
            {
                // The cast throws for a sender that is not a ContactItem; the null check only
                // covers a null sender.
                var contactItem = (ContactItem) sender;
                if (contactItem == null)
                    return;
                var contact = contactItem.Tag;
                var groupName = contactItem.CurrentTitleGroup;
                var isNullOrEmpty = string.IsNullOrEmpty(groupName);
                // Grouped mode with a group title removes the contact from that group only. In
                // every other case the contact is deleted from the repository.
                if (GroupAvailable && !isNullOrEmpty)
                {
                    Mvx.Resolve<IUserInteraction>().Confirm(
                        "Are you sure want to remove contact " + contact.DisplayName + " from " + groupName + " ?",
                        isOk =>
                        {
                            if (isOk)
                            {
                                _contactRepository.GroupRemoveContact(groupName, contact);
                                // Each confirmed removal follows the same order: change the
                                // repository, save it, reload this list, then reload the address
                                // book so that both views show the saved state.
                                _contactRepository.SaveContactsList();
                                UpdateItems();
                                _addressBookViewModel.UpdateItems();
                            }
                        });
                }
                else
                {
                    Mvx.Resolve<IUserInteraction>().Confirm(
                        "Are you sure want to remove contact " + contact.DisplayName + " ?",
                        isOk =>
                        {
                            if (isOk)
                            {
                                _contactRepository.RemoveContact(contact);
                                _contactRepository.SaveContactsList();
                                UpdateItems();
                                _addressBookViewModel.UpdateItems();
                            }
                        });
                }
            }
            
            // This is a separate check, not part of the chain above; a given property name still
            // matches at most one branch.
            if (propertyChangedEventArgs.PropertyName == "RemoveGroup")
            {
                var groupItem = (GroupItem) sender;
                if (groupItem == null) return;
                var groupName = groupItem.Key;
                // An empty key is the group of ungrouped contacts shown as My Contacts. Removing
                // it deletes contacts one by one, while a named group is removed in one repository
                // call.
                if (string.IsNullOrEmpty(groupName))
                {
                    Mvx.Resolve<IUserInteraction>().Confirm(
                        "Are you sure want to remove all contacts from My Contacts?",
                        isOk =>
                        {
                            if (isOk)
                            {
                                // The cache is the grouped list on screen, from the last grouped
                                // load. Every contact in it is removed, not only ungrouped ones.
                                foreach (var item in _repositoryGroupContactItems)
                                {
                                    _contactRepository.RemoveContact(item.Tag);
                                }
                                _contactRepository.SaveContactsList();
                                UpdateItems();
                                _addressBookViewModel.UpdateItems();
                            }
                        });
                }
                else
                {
                    Mvx.Resolve<IUserInteraction>().Confirm(
                        "Are you sure want to remove all contacts from " + groupName + " ?",
                        isOk =>
                        {
                            if (isOk)
                            {
                                _contactRepository.RemoveGroup(groupName);
                                _contactRepository.SaveContactsList();
                                UpdateItems();
                                _addressBookViewModel.UpdateItems();
                            }
                        });
                }
            }
        }
        #endregion
    }
}
