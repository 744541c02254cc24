/*
 * Checks that the contact repository built over the phone's address book starts empty, imports
 * contacts without duplicates, and keeps groups and invitations. It also checks that what one
 * repository saves is what a second repository reads back from the same storage. Before each test
 * the constructor copies the prepared contacts file into a new temporary device folder, points the
 * phone and external storage at that folder, and initialises the file system. Dispose deletes the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Phone = Android.App.StandIn.Phone;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xamarin.Contacts;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The app's contact list over the phone's address book, a hand-made Data/Contacts/contacts.txt
    /// in a temporary device folder (the test app's manifest grants READ_CONTACTS).
    /// </summary>
    [Collection("LocalFileSystem")]
    public class ContactsTests : IDisposable
    {
        /// <summary>
        /// The folder name is unique per instance, and xUnit builds a new instance for each test,
        /// so every test works in its own folder.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "tv-contacts-" + Guid.NewGuid().ToString("N"));
        private readonly LocalFileSystem _fileSystem;

        public ContactsTests()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "Data", "Contacts");
            Directory.CreateDirectory(_device);
            File.Copy(Path.Combine(data, "contacts.txt"), Path.Combine(_device, "contacts.txt"));
            // These are static settings on the phone type. The "LocalFileSystem" collection keeps
            // the test classes that set them from running in parallel.
            Phone.DeviceFolder = _device;
            Phone.AppFolder = Path.Combine(data, "App");
            // Set before the file system is created and initialised.
            LocalFileSystem.AbsolutePathExternalStorageDirectory = Path.Combine(_device, "sdcard");
            _fileSystem = new LocalFileSystem();
            _fileSystem.Initialize();
        }

        public void Dispose()
        {
            Directory.Delete(_device, true);
        }

        [Fact]
        public void RepositoryImportsGroupsMarksInvitationsAndKeepsThemAcrossALoad()
        {
            // As 006 Setup builds them.
            var phoneBook = new ContactRepository(new AddressBook(Application.Context));
            var repository = new TsContactRepository(phoneBook, _fileSystem);
            // A new folder holds no saved list, so loading gives zero imported contacts.
            repository.LoadContactsList();
            Assert.Equal(0, repository.ContactsCount());

            // A contact without a display name shows its first phone, else its first e-mail.
            var contacts = phoneBook.ListAll().Result;
            Assert.Equal(new[] { "Ann Lee", "Bob Stone", "+1 555 0199", "dan@example.com" },
                repository.GetNonImportedWrapperContacts().Result.Select(w => w.FixedDisplayName));

            // The same contact is added twice, yet the count stays at 2, so a repeated AddContact
            // does not add it again.
            repository.AddContact(contacts[0]);
            repository.AddContact(contacts[1]);
            repository.AddContact(contacts[1]);
            Assert.Equal(2, repository.ContactsCount());
            Assert.Equal(new[] { "+1 555 0199", "dan@example.com" },
                repository.GetNonImportedWrapperContacts().Result.Select(w => w.FixedDisplayName));

            // AddGroup returns false for a name that already exists. GroupAddContact returns false
            // for a group that was never added.
            Assert.True(repository.AddGroup("Site"));
            Assert.False(repository.AddGroup("Site"));
            Assert.True(repository.GroupAddContact("Site", contacts[2]));
            Assert.False(repository.GroupAddContact("Office", contacts[3]));
            // Invitations match addresses without regard to case: the upper-case repeat is
            // refused, and after the reload a mixed-case check finds the mark.
            Assert.True(repository.MarkPersonInvited("ann@example.com"));
            Assert.False(repository.MarkPersonInvited("ANN@example.com"));
            repository.SaveContactsList();

            var reloaded = new TsContactRepository(phoneBook, _fileSystem);
            reloaded.LoadContactsList();
            // Three contacts: the two added directly plus the one added through the "Site" group.
            Assert.Equal(3, reloaded.ContactsCount());
            Assert.True(reloaded.CheckPersonWasInvited("Ann@Example.com"));
            Assert.False(reloaded.CheckPersonWasInvited("bob@example.com"));
            Assert.Equal(new[] { "Ann Lee", "Bob Stone", "+1 555 0199" },
                reloaded.GetContactWrappers().Result.Select(w => w.FixedDisplayName));
            // Grouped contacts come first with their group as title, and ungrouped ones follow
            // with an empty title.
            var grouped = new[] { "+1 555 0199 (Site)", "Ann Lee ()", "Bob Stone ()" };
            Assert.Equal(grouped, reloaded.GetContactWrappersWithGroupMarker("Site").Result
                .Select(w => w.FixedDisplayName + " (" + w.CurrentTitleGroup + ")"));
            Assert.Equal(grouped, reloaded.GetGrouppedContactWrappers().Result
                .Select(w => w.FixedDisplayName + " (" + w.CurrentTitleGroup + ")"));
        }
    }
}
