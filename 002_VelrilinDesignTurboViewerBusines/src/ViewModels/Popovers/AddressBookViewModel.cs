/*
 * Lets the user pick device contacts that are not yet imported, import them and optionally email
 * invitations to them. The repository is queried asynchronously, and the results become
 * ContactItem rows on the main thread. Those rows are cached as the unfiltered list and then
 * filtered and sorted into DataSource whenever the filter runs. Done imports the checked rows,
 * offers invitations, saves, clears the checks, reloads and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.Commands;
using Velrilin.Design.TurboViewer.Framework.Contacts;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	public class AddressBookViewModel : PopoverViewModel<ContactItem>
	{
		private readonly TsContactRepository _contactRepository;
		/// <summary>
		/// Unfiltered rows from the last load, kept so a filter change can run again without
		/// querying the repository; it stays null until the first load completes.
		/// </summary>
		private IEnumerable<ContactItem> _repositoryContactItems;
		private ObservableCollection<ContactItem> _dataSource;
		private CommandBase _checkAllCommand;
		private CommandBase _createContactCommand;
		private bool _loaded;
		private DelegateCommand _cancelCommand;
		private DelegateCommand _doneCommand;
		private bool _doneSelected;
		private DelegateCommand _itemClickCommand;

		public AddressBookViewModel()
		{
			_contactRepository = InstanceResolver.Resolve<TsContactRepository>();
			Filter.Executed += FilterOnExecuted;
			UpdateItems();
			TitleText = "Address Book";
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(obj => Mvx.Resolve<IContactManager>().CloseCurrentViewModel())); }
		}

		public ICommand DoneCommand
		{
			get { return _doneCommand ?? (_doneCommand = new DelegateCommand(ImportSelected)); }
		}

		public ICommand ItemClickCommand
		{
			get { return _itemClickCommand ?? (_itemClickCommand = new DelegateCommand(ContactClickCommandExecute)); }
		}

		public bool Loaded
		{
			get { return _loaded; }
			set
			{
				if (value == _loaded)
					return;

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
				// Assignments are ignored until Loaded is true, so the list is normally changed in
				// place through the getter and bindings keep seeing the same instance.
				if (!Loaded)
					return;

				_dataSource = value;
				RaisePropertyChanged(() => DataSource);
			}
		}


		public ICommand CreateContact
		{
			get
			{
				_createContactCommand = _createContactCommand ?? new CommandBase(obj => Mvx.Resolve<IUserInteraction>().NewContact());
				return _createContactCommand;
			}
		}

		public ICommand CheckAll
		{
			get
			{
				_checkAllCommand = _checkAllCommand ?? new CommandBase(obj =>
				{
					// A single checked row makes the toggle uncheck everything, and with none
					// checked it checks all; for example, three rows with one checked end with
					// none checked.
					bool any = DataSource.Any(i => i.Checked);
					CheckAllItem(!any);
				});

				return _checkAllCommand;
			}
		}

		private void FilterOnExecuted(object sender, CommandBase.CommandEventArgs args)
		{
			// A filter run before the first load has finished starts a load; after that it filters
			// the cached rows.
			if (_repositoryContactItems == null)
			{
				UpdateItems();
			}
			else
			{
				Refresh(_repositoryContactItems);
			}
		}

		private void Refresh(IEnumerable<ContactItem> collection)
		{
			IEnumerable<ContactItem> filteredCollection = FSGController.GetFilteredAndSortedCollection(collection);
			// When the filter yields null, DataSource and Loaded are left as they were.
			if (filteredCollection == null)
				return;

			DataSource.Clear();
			foreach (ContactItem contactItem in filteredCollection)
			{
				DataSource.Add(contactItem);
			}

			Loaded = true;
		}

		public void UpdateItems()
		{
			// Loaded stays false while the query runs, and Refresh sets it back to true once the
			// rows arrive.
			Loaded = false;
			DataSource.Clear();

			_contactRepository.GetNonImportedWrapperContacts().ContinueWith(result =>
				InvokeOnMainThread(() =>
				{
					var dataSource = new ObservableCollection<ContactItem>();
					foreach (ContactWrapper wrapper in result.Result)
					{
						Contact item = wrapper.ContactInstance;
						// Wrappers without a contact instance are skipped and never appear as
						// rows.
						if (item == null)
							continue;
						var contactItem = new ContactItem(wrapper)
						{
							Text = item.DisplayName,
							EditMode = false
						};
						dataSource.Add(contactItem);
					}
					_repositoryContactItems = dataSource;
					Refresh(dataSource);
				}));
		}

		private void SendEmailInvitation()
		{
			// Built from the checked rows, so it has to run before ImportSelected clears the
			// checks.
			IEnumerable<ContactWrapper> contactWrappers = DataSource
				.Where(item => item.Checked)
				.Select(item => new ContactWrapper(item.Tag));

			var recipients = new List<string>();
			foreach (ContactWrapper contactWrapper in contactWrappers)
			{
				List<Email> emails = contactWrapper.ContactInstance.Emails.ToList();
				if (emails.Count == 0)
					continue;
				
				// The first address is the default, and the first work address replaces it if
				// there is one; a contact with a home address and then a work address is sent to
				// the work one.
				Email emailAddress = emails[0];
				
				//find work email
				Email email = emails.FirstOrDefault(m => m.Type == EmailType.Work);
				if (email != null)
				{
					emailAddress = email;
				}
				
				const string pattern = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
				bool isMatch = Regex.IsMatch(emailAddress.Address, pattern);
				if (!isMatch)
					continue;
				
				if (_contactRepository.CheckPersonWasInvited(emailAddress.Address))
					continue;
				recipients.Add(emailAddress.Address);
			}
			
			// With no recipients, no confirmation prompt is shown at all.
			if (recipients.Count == 0)
				return;

			Mvx.Resolve<IUserInteraction>().Confirm("Send Invitation?",
			                                        isOk =>
			                                        {
				                                        // Only after the user confirms are the addresses
				                                        // sent, marked as invited and saved, so a refusal
				                                        // leaves them eligible next time.
				                                        if (isOk)
				                                        {
					                                        var handler = new ExportActionHandler();
					                                        handler.SendEmailInvitation(recipients);
					                                        recipients.ForEach(email => _contactRepository.MarkPersonInvited(email));
					                                        _contactRepository.SaveContactsList();
				                                        }
			                                        });
		}

		private void ImportSelected(object obj)
		{
			foreach (ContactItem item in DataSource)
			{
				if (item.Checked)
				{
					_contactRepository.AddContact(item.Tag);
				}
			}

			SendEmailInvitation();
			
			_contactRepository.SaveContactsList();
			// DoneSelected is raised as true and then the field is reset without notification, so
			// listeners see one change and the next Done can raise it again.
			DoneSelected = true;
			_doneSelected = false;

			// Checks are cleared on the cached rows, which include rows hidden by the filter.
			foreach (ContactItem contactItem in _repositoryContactItems ?? Enumerable.Empty<ContactItem>())
			{
				if (contactItem.Checked)
				{
					contactItem.Checked = false;
				}
			}
			// The imported contacts leave the list.
			UpdateItems();

			Mvx.Resolve<IContactManager>().CloseCurrentViewModel();
		}

		private void ContactClickCommandExecute(object obj)
		{
			var contactItem = obj as ContactItem;
			if (contactItem == null)
				return;

			// Toggles the row; a parameter that is not a ContactItem is ignored.
			contactItem.Checked = !contactItem.Checked;
		}

		private void CheckAllItem(bool haveCheck)
		{
			foreach (ContactItem item in DataSource)
			{
				item.Checked = haveCheck;
			}
		}
	}
}
