/*
 * Keeps the app's own selection of phone-book contacts, named groups of them and a set of invited
 * email addresses in memory, and saves them as XML. Contacts are held only as TsContactRef values
 * built from a phone book contact's Id. The Get...Wrappers methods fetch the live address book
 * from the ContactRepository and filter it against those references on a task started with
 * Task.Factory.StartNew. The Context property converts the in-memory state to and from the
 * serializable RepositoryContext classes. SaveContactsList and LoadContactsList both go through
 * Context, so a load replaces all state at once.
 */
namespace Velrilin.Design.TurboViewer.Framework.Contacts.Repository
{
    using Framework.Contacts.Domain;
    using FileSystem;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Xamarin.Contacts;
    using System.Linq;
    using System;
    using System.Threading.Tasks;
    using CSLib.Net.Annotations;
    using System.IO;

    public class TsContactRepository
    {
        /// <summary>
        ///  Хранится список всех контактов доступных для отправки. 
        /// </summary>
        List<TsContactRef> _allContactRef = new List<TsContactRef>();
        /// <summary>
        /// Хранится список всех групп и в каждой группе список контактов
        /// </summary>
        Dictionary<TsGroup, List<TsContactRef>> _groups = new Dictionary<TsGroup, List<TsContactRef>>();
        
        /// <summary>
        /// Список контактов, которые были приглашены в программу
        /// </summary>
        HashSet<string> _invitedPersons;

        readonly ContactRepository _phoneBookDb;

        private LocalFileSystemBase _fileSystem;

        public TsContactRepository(ContactRepository phoneBookDb, LocalFileSystemBase fileSystem)
        {
            _phoneBookDb = phoneBookDb;
            _invitedPersons = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            _fileSystem = fileSystem;
        }

        public RepositoryContext Context
        {
            get
            {
                // Builds a fresh snapshot on each call. Contact refs become ContactContext entries
                // carrying only the phone book Id, and each group is stored under its Title.
                var context = new RepositoryContext();

                var m_contacts = GetContactsContextList(_allContactRef);
                context.Contacts = m_contacts.ToList();

                var m_groups = from g in _groups
                               select new GroupContext(g.Key.Title, GetContactsContextList(g.Value));
                context.Groups = m_groups.ToList();

                context.InvitedPersons = _invitedPersons.ToList();

                return context;
            }
            set
            {
                // A null or rejected context leaves all current state untouched. LoadContactsList
                // relies on this when no file exists, because LoadContactsListContext then returns
                // null.
                if (value == null || value.ValidateData() == false)
                {
                    return;
                }
                
                // From here the state is replaced wholesale: contacts, groups and invited persons
                // are rebuilt from the context, not merged into what was there.
                _allContactRef = GetContactsRefList(value.Contacts);

                var m_groups = from g in value.Groups
                               select new KeyValuePair<TsGroup, List<TsContactRef>>(new TsGroup(g.Name),
                                                     GetContactsRefList(g.Contacts));
                // ToDictionary throws if two stored groups produce equal TsGroup keys, and by then
                // _allContactRef has already been replaced.
                _groups = m_groups.ToDictionary(t => t.Key, t => t.Value);

                _invitedPersons = new HashSet<string>(value.InvitedPersons, StringComparer.InvariantCultureIgnoreCase);
            }
        }

        public int ContactsCount()
        {
            return _allContactRef.Count();
        }
        
        public void SaveContactsList(LocalFileSystemBase fileSystem = null)
        {
            // Serializes the current snapshot. A file system passed as an argument overrides the
            // one given to the constructor.
            var context = Context;
            if (context != null)
                SaveContactsList(context, fileSystem ?? _fileSystem);
        }

        public void LoadContactsList(LocalFileSystemBase fileSystem = null)
        {
            // Falls back to the constructor's file system when none is given. The cast result may
            // be null, which the setter ignores.
            Context = (RepositoryContext)LoadContactsListContext(fileSystem ?? _fileSystem);
        }

        public void UpdateDatabase(AddressBook addressBook)
        {
            // A null address book is ignored and not passed on to the phone book store.
            if (addressBook == null) return;
            _phoneBookDb.UpdateDatabase(addressBook);
        }

        public bool AddGroup(string groupName)
        {
            var group = new TsGroup(groupName);
            // The new TsGroup is compared by the dictionary's key equality. If an equal key
            // exists, that group is kept unchanged and false is returned.
            if (_groups.ContainsKey(group))
            {
                return false;
            }
            _groups.Add(group, new List<TsContactRef>());
            return true;
        }

        public bool RemoveGroup(string groupName)
        {
            // Drops the group and its membership list, but its contacts stay in the master list.
            return _groups.Remove(new TsGroup(groupName));
        }

        public void AddContact(Contact contact)
        {
            AddContactRef(GetContactRef(contact));
        }

        public void RemoveContact(Contact contact)
        {
            // Removes the contact from every group as well as from the master list.
            RemoveContactRef(GetContactRef(contact));
        }

        /// <summary>
        /// Отмечает этого человека приглашенным
        /// </summary>
        /// <returns>true - если ранее не отмечался</returns>
        public bool MarkPersonInvited(string email)
        {
            if (_invitedPersons.Contains(email))
            {
                return false;
            }
            _invitedPersons.Add(email);
            return true;
        }

        public bool CheckPersonWasInvited(string email)
        {
            return _invitedPersons.Contains(email);
        }

        public bool GroupAddContact(string groupName, Contact contact)
        {
            // Also adds the contact to the master list if it is absent. Returns false only when no
            // such group exists.
            return GroupAddContactRef(new TsGroup(groupName), GetContactRef(contact));
        }

        public bool GroupRemoveContact(string groupName, Contact contact)
        {
            // Removes only the group membership, so the contact stays tracked in the master list.
            return GroupRemoveContactRef(new TsGroup(groupName), GetContactRef(contact));
        }

        public bool RemoveContactFromAllGroups(Contact contact)
        {
            return RemoveContactRefFromAllGroups(GetContactRef(contact));
        }

        public async Task<List<ContactWrapper>> GetContactWrappers()
        {
	        // Returns null when the phone book yields no address book, which callers must treat
	        // differently from an empty list.
	        var addressBook = await _phoneBookDb.GetAddressBook();

            if (addressBook == null)
            {
                return null;
            }
	        var items = await Task.Factory.StartNew(() =>
	        {
		        // Keeps the address book entries whose reference is in the master list, in address
		        // book order.
		        return addressBook
				        .Where(item => Contains(GetContactRef(item)))
				        .Select(item => new ContactWrapper(item)).ToList();
	        });
	        return items;
        }

        public async Task<List<ContactWrapper>> GetGrouppedContactWrappers()
        {
            var addressBook = await _phoneBookDb.GetAddressBook();

            if (addressBook == null)
            {
                return null;
            }
            // allitems starts as the whole master list and loses each group's members, leaving the
            // tracked contacts that belong to no group. Except with ToList makes a new list, so
            // _allContactRef itself is not changed.
            var allitems = _allContactRef;
            var groups = GetGroups();
            var items = new List<ContactWrapper>();
            foreach (var tempGroupItem in groups)
            {
            	// A contact in several groups yields one wrapper per group, each tagged with that
            	// group's title.
            	var list = await GetMembersInGroup(tempGroupItem);
                allitems = allitems.Except(GetListOfMembersInGroup(tempGroupItem)).ToList();
                items.AddRange(await Task.Factory.StartNew(() =>
                {

                    var select = list;
                    select.Where(item => Contains(GetContactRef(item)));
                    return select.Select(item => new ContactWrapper(item, tempGroupItem.Title));
                }));
            }

            // Tracked contacts that are in no group come last, with no group title. Example:
            // master list {A,B,C} and group G = {A} give A tagged G, then B and C untagged in
            // address book order.
            items.AddRange(await Task.Factory.StartNew(() =>addressBook.Where(item => allitems.Contains(GetContactRef(item))).Select(item => new ContactWrapper(item)).ToList()));
            return items;
        }

        /// <summary>
        /// Возвращает список контактов без привязки к любой группе
        /// </summary>
        public async Task<List<ContactWrapper>> GetNonImportedWrapperContacts()
        {
            // Uses ListAll instead of GetAddressBook. Returns the entries whose reference is not
            // in the master list, i.e. contacts not yet added to the repository.
            var addressBook = await _phoneBookDb.ListAll();

            if (addressBook == null)
            {
                return null;
            }

            return await Task.Factory.StartNew(() => addressBook
                .Where(item => !Contains(GetContactRef(item))).Select(item => new ContactWrapper(item)).ToList());
        }

        public async Task<List<ContactWrapper>> GetContactWrappersWithGroupMarker(string groupname)
        {
            // If the group does not exist, its member list is empty, so every tracked contact
            // comes back untagged.
            var groupItem = new TsGroup(groupname);
            var contactRefInGroup = GetListOfMembersInGroup(groupItem);
            var contacts = new List<ContactWrapper>();
            var except = _allContactRef;
            // except holds the tracked contacts outside this group. Except with ToList builds a
            // new list and leaves _allContactRef unchanged.
            except = except.Except(contactRefInGroup).ToList();

            var list = await GetMembersInGroup(groupItem);
            if (list != null && list.Count > 0)
            {
	            await Task.Factory.StartNew(() =>
		            contacts.AddRange(list.Select(item => new ContactWrapper(item, groupItem.Title))));
            }
            // The group's members are already in contacts before this fetch, but a null address
            // book still discards them and returns null.
            var addressBook = await _phoneBookDb.GetAddressBook();

            if (addressBook == null)
            {
                return null;
            }

            // Result order is the group members tagged with the title first, then the other
            // tracked contacts in address book order.
            await Task.Factory.StartNew(() =>
                contacts.AddRange(addressBook
                    .Where(item => except.Contains(GetContactRef(item)))
                    .Select(item => new ContactWrapper(item))));

            return contacts;
        }

        /// <summary>
        /// Получает все контакты по данной группе
        /// </summary>
        /// <param name="group">группа</param>
        /// <returns>Возвращает структуру контактов, которые состоят в данной группе</returns>
        async Task<List<Contact>> GetMembersInGroup(TsGroup group)
        {
            // Returns null when the address book is unavailable. Returns an empty list when the
            // group has no members or does not exist.
            var addressBook = await _phoneBookDb.GetAddressBook();

            if (addressBook == null) return null;
            return await Task.Factory.StartNew(() =>
            {
                var contactRefInGroup = GetListOfMembersInGroup(group);
                if (contactRefInGroup.Count == 0)
                    return new List<Contact>();
                return addressBook
                  .Where(item => contactRefInGroup.Contains(GetContactRef(item))).ToList();
            });
        }

        void RemoveContactRef(TsContactRef addressBookTsContactRef)
        {
            if (addressBookTsContactRef == null) return;
            // Cleans the group lists first and the master list second, so no group keeps a
            // reference that the master list has dropped.
            foreach (var group in _groups)
            {
                group.Value.Remove(addressBookTsContactRef);
            }
            _allContactRef.Remove(addressBookTsContactRef);
        }

        List<TsContactRef> GetContactsRefList(IEnumerable<ContactContext> contacts)
        {
            var result = from contact in contacts
                         select new TsContactRef(contact.Id);

            return result.ToList();
        }

        List<ContactContext> GetContactsContextList(IEnumerable<TsContactRef> contacts)
        {
            var result = from contactRef in contacts
                         select new ContactContext(contactRef);
            
            return result.ToList();
        }

        List<TsGroup> GetGroupsForContactRef(TsContactRef addressBookTsContactRef)
        {
            // Collects every group whose list holds the reference. An empty result means the
            // contact is in no group.
            var groupsToReturn = new List<TsGroup>();
            foreach (var groupPair in _groups)
            {
                var groupContactList = groupPair.Value;
                if (groupContactList.Find(x => x == addressBookTsContactRef) != null)
                {
                    groupsToReturn.Add(groupPair.Key);
                }
            }
            return groupsToReturn;
        }

        IEnumerable<TsContactRef> GetContactRef()
        {
            // Returns a copy, so callers cannot change the master list through it.
            return _allContactRef.ToList();
        }

        [NotNull]
        List<TsContactRef> GetListOfMembersInGroup(TsGroup group)
        {
            // For an existing group this returns the live list stored in _groups, not a copy, so
            // changing it changes the group. For a missing group it returns a new empty list.
            return _groups.ContainsKey(group) == false ? new List<TsContactRef>() : _groups[group];
        }

        bool GroupAddContactRef(TsGroup group, TsContactRef addressBookTsContactRef)
        {
            if (_groups.ContainsKey(group) == false) return false;
            // Keeps every group member in the master list as well by adding the reference there
            // before adding it to the group.
            var addNewRef = _allContactRef.Find(x => x == addressBookTsContactRef) == null;
            if (addNewRef == true)
            {
                _allContactRef.Add(addressBookTsContactRef);
            }

            // Re-adding a contact already in the group changes nothing but still returns true.
            var addNewRefToGroup = _groups[group].Find(x => x == addressBookTsContactRef) == null;
            if (addNewRefToGroup == true)
            {
                _groups[group].Add(addressBookTsContactRef);
            }

            return true;
        }

        bool GroupRemoveContactRef(TsGroup group, TsContactRef addressBookTsContactRef)
        {
            if (_groups.ContainsKey(group) == false) return false;
            _groups[group].Remove(addressBookTsContactRef);

            return true;
        }

        bool RemoveContactRefFromAllGroups(TsContactRef addressBookTsContactRef)
        {
            // Only the lists the keys map to are changed, not the dictionary itself, so
            // enumerating the keys stays valid. The method returns true in every case.
            foreach (var group in _groups.Keys)
            {
                _groups[group].Remove(addressBookTsContactRef);
            }
            return true;
        }

        object LoadContactsListContext(LocalFileSystemBase fileSystem)
        {
            var path = fileSystem.GetContactsListPath();

            // A null path and a missing file both produce null, which the Context setter treats as
            // nothing to load.
            if (path == null) return null;
            if (File.Exists(path) == false)
            {
                return null;
            }

            return CommonHelper.LoadXml(path, typeof(RepositoryContext));
        }


        TsContactRef GetContactRef(Contact contact)
        {
            // Only the phone book Id is kept, so any Contact with the same Id yields an equivalent
            // reference.
            return new TsContactRef(contact.Id);
        }


        bool Contains(TsContactRef contactRef)
        {
            return _allContactRef.Contains(contactRef);
        }

        void AddContactRef(TsContactRef addressBookTsContactRef)
        {
            // Deduplicates by PhoneBookId, so adding the same contact twice leaves one entry.
            var find = _allContactRef.Find(x => x.PhoneBookId == addressBookTsContactRef.PhoneBookId);
            if (find != null) return;

            _allContactRef.Add(addressBookTsContactRef);
        }

        List<TsGroup> GetGroups()
        {
            return _groups.Keys.ToList();
        }

        void SaveContactsList(object obj, LocalFileSystemBase fileSystem)
        {
            var path = fileSystem.GetContactsListPath();

            // With no path configured, the save is skipped without error.
            if (path == null) return;
            
            // Creates the containing folder first, so the XML write does not fail when the
            // directory does not exist yet.
            CommonHelper.CreatePathIfNeeded(Path.GetDirectoryName(path));
            CommonHelper.SaveXml(path, obj);
        }
        
        /// <summary>
        /// Group context.
        /// </summary>
        public class GroupContext
        {
            /// <summary>
            /// Holds the group's Title. The Context setter rebuilds the TsGroup from this name.
            /// </summary>
            public string Name;
            public List<ContactContext> Contacts;

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to recreate this class when
            /// loading.
            /// </summary>
            public GroupContext()
            { }

            public GroupContext(string name, List<ContactContext> contacts)
            {
                Name = name;
                Contacts = contacts;
            }
        }

        /// <summary>
        /// Contact context.
        /// </summary>
        public class ContactContext
        {
            public string Id;
            
            public ContactContext()
            { }

            public ContactContext(TsContactRef contactRef)
            {
                // Only the phone book Id is persisted; nothing else about the contact is written.
                Id = contactRef.PhoneBookId;
            }
        }

        /// <summary>
        /// Repository context for serialization.
        /// </summary>
        [XmlRootAttribute("Repository")]
        public class RepositoryContext
        {
            /// <summary>
            /// XmlElement on a list makes XmlSerializer write each item as a repeated element
            /// directly under Repository, with no wrapping container element.
            /// </summary>
            [XmlElement("Groups")]
            public List<GroupContext> Groups;
            [XmlElement("Contacts")]
            public List<ContactContext> Contacts;
            [XmlElement("InvitedPersons")]
            public List<string> InvitedPersons;
            [XmlElement("Version")]
            public string Version = "1.0";

            public bool ValidateData()
            {
                return true;
            }
        }
    }
}
