using System;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The contact manager as the phone shows it: the file manager's prompt on a first start sets it
    /// up over a hand-made address book (Ann with a work and a home address, Bob, Carl without one).
    /// </summary>
    [Collection("LocalFileSystem")]
    public class ContactManagerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-cm-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter _phone = new StringWriter();
        private readonly Device _device;

        public ContactManagerTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllLines(Path.Combine(_folder, "contacts.txt"), new[]
            {
                "7\tAnn Lee\t\tAnn\t\tLee\t\t\t+1 555 0100\thome:ann@home.example;work:ann@example.com",
                "8\tBob Stone\t\tBob\t\tStone\t\t\t\tbob@example.org",
                "9\tCarl Day\t\tCarl\t\tDay\t\t\t+1 555 0199\t"
            });
            _device = new Device(_phone);
            _device.Start(_folder);
            Assert.Contains("  TextView textView1 \"Set up Contact Manager\"", Run("tap buttonLoadFile"));
            // Set up opens My Contacts ready for editing.
            Assert.Contains("  ToggleButton toggleButton2 \"Edit\" checked", Run("tap button1"));
        }

        public void Dispose()
        {
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        private static TsContactRepository Repository => ApplicationBase.InstanceResolver.Resolve<TsContactRepository>();

        [Fact]
        public void ImportsTwoContactsAndInvitesThemOnce()
        {
            var screen = Run("tap button2");
            Assert.Contains("    [2] unchecked | Carl Day", screen);
            Run("item mvx_MvxListView4 0");
            Run("item mvx_MvxListView4 1");
            screen = Run("tap button10");
            Assert.Contains("dialog \"\" \"Send Invitation?\" [OK] [Cancel]", screen);
            Assert.Equal(new[] { "    [0] Ann Lee", "    [1] Bob Stone" }, Items(screen, "mvx_MvxListView3"));
            // The work address wins over the home one; Carl has none and is not invited.
            Run("dialog OK");
            Assert.Contains("phone: SEND (chooser \"Send mail\") type=message/rfc822 SUBJECT=\"Invitation\" BCC=[ann@example.com, bob@example.org]", _phone.ToString());
            // Who was invited is kept at once, for the next start.
            var saved = File.ReadAllText(Path.Combine(_folder, "sdcard", "TurboViewer", ".Workspace", "contactsList.xml"));
            Assert.Contains("<InvitedPersons>ann@example.com</InvitedPersons><InvitedPersons>bob@example.org</InvitedPersons>", saved);

            // The address book now offers Carl only.
            Assert.Equal(new[] { "    [0] unchecked | Carl Day" }, Items(Run("tap button2"), "mvx_MvxListView4"));
            Run("tap button6");

            // Ann, removed and imported again, is not invited twice.
            Run("tap imageButtonClose 0");
            Run("dialog OK");
            Assert.DoesNotContain("Send Invitation?", Run("tap button2"));
            Assert.Equal(new[] { "    [0] unchecked | Ann Lee", "    [1] unchecked | Carl Day" }, Items(Run("show"), "mvx_MvxListView4"));
            Run("item mvx_MvxListView4 0");
            Assert.DoesNotContain("Send Invitation?", Run("tap button10"));
            Assert.Equal(2, Repository.ContactsCount());
        }

        [Fact]
        public void MakesAGroupOfTwoContactsAndEditsIt()
        {
            ImportAnnAndBob();
            Assert.Contains("  TextView textView3 \"Create Group\"", Run("tap button3"));
            Assert.Contains("dialog \"Error\" \"Enter group title\" [OK]", Run("tap button12"));
            Run("dialog OK");
            Run("type editText2 Team");
            Run("tap checkBox1 0");
            Run("tap checkBox1 1");
            var screen = Run("tap button12");
            // Done closes the editor and turns the list to its groups.
            Assert.DoesNotContain("textView3", screen);
            Assert.Contains("  ToggleButton toggleButton1 \"Groups\" checked", screen);
            Assert.Equal(new[] { "    [0] Team | Remove", "    [1] Ann Lee", "    [2] Bob Stone" }, Items(screen, "ListView"));

            // A second group; then Team, renamed to the name Family has, is refused and stays as it was.
            Run("tap button3");
            Run("type editText2 Family");
            Run("tap checkBox1 1");
            Run("tap button12");
            screen = Run("item ListView 2");
            Assert.Contains("  TextView textView3 \"Edit Group\"", screen);
            Assert.Equal(new[] { "    [0] checked | Ann Lee", "    [1] checked | Bob Stone" }, Items(screen, "mvx_MvxListView5"));
            Run("type editText2 Family");
            Assert.Contains("dialog \"Error\" \"Group with name:Family already exist. Please, rename group\" [OK]", Run("tap button12"));
            Run("dialog OK");
            Run("tap button11");
            Run("tap toggleButton1");
            Assert.Equal(new[] { "    [0] Family | Remove", "    [1] Bob Stone", "    [2] Team | Remove", "    [3] Ann Lee", "    [4] Bob Stone" },
                Items(Run("tap toggleButton1"), "ListView"));

            // Renamed, with Ann taken out.
            Run("item ListView 2");
            Run("type editText2 Crew");
            Run("tap checkBox1 0");
            // Ann now has no group: the nameless group comes first.
            Assert.Equal(new[] { "    [0] Remove", "    [1] Ann Lee", "    [2] Crew | Remove", "    [3] Bob Stone", "    [4] Family | Remove", "    [5] Bob Stone" },
                Items(Run("tap button12"), "ListView"));
        }

        [Fact]
        public void PicksTheGroupAsRecipients()
        {
            ImportAnnAndBob();
            Run("tap button3");
            Run("type editText2 Team");
            Run("tap checkBox1 0");
            Run("tap checkBox1 1");
            Run("tap button12");
            var screen = Run("tap toggleButton2");
            Assert.Equal(new[] { "    [0] Team", "    [1] unchecked | Ann Lee", "    [2] unchecked | Bob Stone" }, Items(screen, "ListView"));
            Run("item ListView 1");
            screen = Run("item ListView 2");
            Assert.Equal(new[] { "    [0] Team", "    [1] checked | Ann Lee", "    [2] checked | Bob Stone" }, Items(screen, "ListView"));
            Assert.Equal(new[] { "ann@home.example", "ann@example.com", "bob@example.org" }, PeopleGroup().GetSelectedMail());

            // The flat list: search, then select all (which unchecks all once any is checked).
            Run("tap toggleButton1");
            Assert.Equal(new[] { "    [0] unchecked | Bob Stone" }, Items(Run("type editText1 bo"), "mvx_MvxListView3"));
            Run("type editText1");
            Assert.Equal(new[] { "    [0] checked | Ann Lee", "    [1] checked | Bob Stone" }, Items(Run("tap button1"), "mvx_MvxListView3"));
            Run("item mvx_MvxListView3 0");
            Assert.Equal(new[] { "bob@example.org" }, PeopleGroup().GetSelectedMail());
            Assert.Equal(new[] { "    [0] unchecked | Ann Lee", "    [1] unchecked | Bob Stone" }, Items(Run("tap button1"), "mvx_MvxListView3"));
            Assert.Empty(PeopleGroup().GetSelectedMail());
        }

        [Fact]
        public void EditsAContactInTheContactEditor()
        {
            ImportAnnAndBob();
            Run("item mvx_MvxListView3 1");
            Assert.Contains("phone: VIEW data=content://com.android.contacts/contacts/8 finishActivityOnSaveCompleted=true requestCode=666", _phone.ToString());
        }

        [Fact]
        public void RemovesAContactAndAGroupAfterConfirming()
        {
            ImportAnnAndBob();
            Assert.Contains("dialog \"\" \"Are you sure want to remove contact Ann Lee ?\" [OK] [Cancel]", Run("tap imageButtonClose 0"));
            Assert.Equal(2, Items(Run("dialog Cancel"), "mvx_MvxListView3").Length);
            Run("tap imageButtonClose 0");
            Assert.Equal(new[] { "    [0] Bob Stone" }, Items(Run("dialog OK"), "mvx_MvxListView3"));
            Assert.Equal(1, Repository.ContactsCount());

            // A group goes with its membership; its contacts stay.
            Run("tap button3");
            Run("type editText2 Team");
            Run("tap checkBox1 0");
            Run("tap button12");
            Assert.Contains("dialog \"\" \"Are you sure want to remove all contacts from Team ?\" [OK] [Cancel]", Run("tap button5"));
            Assert.Equal(new[] { "    [0] Remove", "    [1] Bob Stone" }, Items(Run("dialog OK"), "ListView"));

            // The nameless group's Remove takes every contact, also those imported while the groups
            // are shown (the address book's first two, now Ann and Carl).
            ImportAnnAndBob();
            Assert.Contains("dialog \"\" \"Are you sure want to remove all contacts from My Contacts?\" [OK] [Cancel]", Run("tap button5 0"));
            Run("dialog OK");
            Assert.Equal(0, Repository.ContactsCount());
        }

        private void ImportAnnAndBob()
        {
            Run("tap button2");
            Run("item mvx_MvxListView4 0");
            Run("item mvx_MvxListView4 1");
            Run("tap button10");
            Run("dialog Cancel");
        }

        private static PeopleGroupViewModel PeopleGroup()
        {
            return (PeopleGroupViewModel)Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;
        }

        private string Run(string command)
        {
            return _device.Execute(command);
        }

        /// <summary>The item lines of the list with that id.</summary>
        private static string[] Items(string screen, string listId)
        {
            return screen.Split(Environment.NewLine).SkipWhile(line => !line.Contains(" " + listId)).Skip(1)
                .TakeWhile(line => line.StartsWith("    [")).ToArray();
        }
    }
}
