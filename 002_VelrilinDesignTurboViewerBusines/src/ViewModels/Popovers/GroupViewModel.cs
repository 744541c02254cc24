/*
 * Creates or edits a contact group. SetGroupName records the original name and loads every contact
 * with its group marker, pre-checking rows whose marker is set. Done checks that a name was
 * entered, replaces or adds the group in the repository, adds the checked contacts to it, saves
 * and closes the view.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.Commands;
using Velrilin.Design.TurboViewer.Framework.Contacts;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	public class GroupViewModel : ViewModelBase
	{
		private readonly TsContactRepository _contactRepository;
		private ObservableCollection<ContactItem> _dataSource;
		private DelegateCommand _doneCommand;
		private DelegateCommand _cancelCommand;
		private bool _loaded;
		private bool _doneSelected;
		private string _groupName;
		/// <summary>
		/// The name the view was opened with; empty or null means a new group is being created.
		/// </summary>
		private string _oldName;

		public GroupViewModel()
		{
			_contactRepository = InstanceResolver.Resolve<TsContactRepository>();
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(obj => Mvx.Resolve<IContactManager>().CloseCurrentViewModel())); }
		}

		public ICommand DoneCommand
		{
			get { return _doneCommand ?? (_doneCommand = new DelegateCommand(OnDone)); }
		}

		public string GroupName
		{
			get { return _groupName; }
			set
			{
				if (_groupName == value)
					return;

				_groupName = value;
				RaisePropertyChanged(() => GroupName);
			}
		}

		public bool Loaded
		{
			get { return _loaded; }
			set
			{
				// Unlike the other setters, this one raises the notification even when the value
				// is unchanged.
				_loaded = value;
				RaisePropertyChanged(() => Loaded);
			}
		}

		public bool DoneSelected
		{
			get { return _doneSelected; }
			set
			{
				if (_doneSelected == value)
					return;

				_doneSelected = value;
				RaisePropertyChanged(() => DoneSelected);
			}
		}

		public ObservableCollection<ContactItem> DataSource
		{
			get { return _dataSource ?? (_dataSource = new ObservableCollection<ContactItem>()); }
			set
			{
				// Skips the assignment while Loaded is false, which is why UpdateItems sets Loaded
				// before it assigns the new list.
				if (!Loaded)
					return;

				_dataSource = value;
				RaisePropertyChanged(() => DataSource);
			}
		}

		public void SetGroupName(string groupName)
		{
			// The fields are set directly without change notification, and UpdateItems has to come
			// after them because it queries by GroupName.
			_oldName = groupName;
			_groupName = groupName;
			UpdateItems();
			TitleText = !string.IsNullOrEmpty(groupName) ? "Edit Group" : "Create Group";
		}

		private void UpdateItems()
		{
			Loaded = false;
			DataSource.Clear();

			_contactRepository.GetContactWrappersWithGroupMarker(GroupName).ContinueWith(result =>
				InvokeOnMainThread(() =>
				{
					// A null result leaves Loaded false and the list empty.
					if (result.Result == null)
						return;

					var contactsInGroup = new ObservableCollection<ContactItem>();
					foreach (var wrapper in result.Result)
					{
						var contact = wrapper.ContactInstance;
						if (contact == null)
							continue;
						var contactItem = new ContactItem(wrapper)
						{
							Text = contact.DisplayName,
							EditMode = false
						};

						// A non-empty CurrentTitleGroup means the contact already carries a group
						// marker, so its row starts checked.
						if (!string.IsNullOrEmpty(wrapper.CurrentTitleGroup))
						{
							contactItem.Checked = true;
						}
						contactsInGroup.Add(contactItem);
					}
					Loaded = true;
					DataSource = contactsInGroup;
				}));
		}

		private void OnDone(object obj)
		{
			if (string.IsNullOrEmpty(GroupName))
			{
				Mvx.Resolve<IUserInteraction>().AlertAsync("Enter group title", "Error", "OK");
				return;
			}

			// The old group is removed before AddGroup, so saving an edit under the same name does
			// not count as a duplicate. A new name is tried (and let go) first, so a name another
			// group has leaves the old group as it was.
			if (!string.IsNullOrEmpty(_oldName) && (_oldName == GroupName || (_contactRepository.AddGroup(GroupName) && _contactRepository.RemoveGroup(GroupName))))
			{
				// For example, renaming "Team" to "Staff" when no "Staff" exists passes the probe,
				// so "Team" is removed here before "Staff" is added below.
				_contactRepository.RemoveGroup(_oldName);
			}

			// If "Staff" already existed, the probe failed and "Team" was kept; this AddGroup then
			// fails too and the alert is shown.
			if (_contactRepository.AddGroup(GroupName))
			{
				foreach (ContactItem item in DataSource)
				{
					if (item.Checked)
					{
						_contactRepository.GroupAddContact(GroupName, item.Tag);
					}
				}

				_contactRepository.SaveContactsList();
				// DoneSelected is raised once and then reset without notification, so the next
				// Done can notify again.
				DoneSelected = true;
				_doneSelected = false;
				Mvx.Resolve<IContactManager>().CloseCurrentViewModel();
			}
			else
			{
				Mvx.Resolve<IUserInteraction>().AlertAsync(string.Format("Group with name:{0} already exist. Please, rename group", GroupName), "Error", "OK");
			}
		}
	}
}
