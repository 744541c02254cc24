/*
 * Drives the share wizard through a scripted Device, which takes text commands and returns the
 * screen as text lines. Intents the phone sends out are logged to a StringWriter that the tests
 * search. The constructor seeds a Dropbox Plans folder and a tab-separated address book, starts
 * the device, and runs the first-start steps that import two contacts and open Plan.dxf, so every
 * test begins in the viewer. Share walks the wizard to the attach step. Mail tests then read the
 * logged SEND line, while upload tests wait with Until for the worker thread and compare files
 * under Plans with the drawing on the device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The viewer's share wizard through stubs/Device on the sample Plan.dxf: a destination, the
    /// recipients (Ann and Bob, imported from a hand-made address book), what to attach; then the
    /// mail the phone hands on, or an upload into the folder the cloud stand-in keeps for Dropbox
    /// or Box under the device folder.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class ShareTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own device folder, removed with everything in it by Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-share-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This log accumulates over the whole test, so later asserts match anywhere in it,
        /// including earlier sends.
        /// </summary>
        private readonly StringWriter _phone = new StringWriter();
        private readonly Device _device;

        public ShareTests()
        {
            // Plans is made before the device starts, so the Dropbox folder step lists it as its
            // only entry.
            Directory.CreateDirectory(Path.Combine(_folder, "cloud", "Dropbox", "Plans"));
            // Each line is one tab-separated contact. The mail tests expect the two addresses held
            // here in the BCC.
            File.WriteAllLines(Path.Combine(_folder, "contacts.txt"), new[]
            {
                "7\tAnn Lee\t\tAnn\t\tLee\t\t\t\tann@example.com",
                "8\tBob Stone\t\tBob\t\tStone\t\t\t\tbob@example.org"
            });
            _device = new Device(_phone);
            // Start lays out the device under _folder; the Drawing property reads the sample from
            // sdcard/TurboViewer inside it.
            _device.Start(_folder);
            // The file manager's first-start prompt sets up the contact manager, which imports
            // both; then the drawing opens.
            foreach (var command in new[] { "tap buttonLoadFile", "tap button1", "tap button2", "item mvx_MvxListView4 0",
                "item mvx_MvxListView4 1", "tap button10", "dialog Cancel", "item mvx_MvxGridView1 0", "tap buttonLoadFile" })
            {
                // Order matters here: each command acts on the screen the previous one left.
                Run(command);
            }
        }

        /// <summary>
        /// The drawing is read fresh on each use, as the content an upload must match.
        /// </summary>
        private string Drawing => File.ReadAllText(Path.Combine(_folder, "sdcard", "TurboViewer", "Plan.dxf"));

        private string Plans => Path.Combine(_folder, "cloud", "Dropbox", "Plans");

        public void Dispose()
        {
            // The device is stopped first; the recursive delete then also removes the cloud
            // folders and token files.
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void MailsTheDrawingToTwoContactsAndNextMovesOnOnlyFromTheRecipients()
        {
            // ExportLayout opens the wizard's first step. It lists four destinations, indexed 0 to
            // 3, with Next hidden and disabled.
            var screen = Run("tap ExportLayout");
            Assert.Equal(new[] { "    [0] image=res:@drawable/contacts_icon | Manage Contacts", "    [1] image=res:@drawable/mail_icon | Mail", "    [2] image=res:@drawable/dropbox_icon | Dropbox", "    [3] image=res:@drawable/box_icon | Box.Net" }, Items(screen));
            Assert.Contains("  Button button16 \"Next\" disabled gone", screen);
            // Managing contacts ends on the contacts page.
            screen = Run("item ListView 0");
            Assert.Contains("  Button button4 \"Next\" gone", screen);
            Assert.Contains("  Button button16 \"Next\" disabled gone", screen);
            Run("tap button15");

            // Destination 1 is Mail, with contacts 0 and 1 checked.
            screen = Share(1, 0, 1);
            Assert.Contains("  TextView textView9 \"Attach\"", screen);
            Assert.Contains("  Button button16 \"Next\" disabled gone", screen);
            Assert.StartsWith("    [0] image=res:@drawable/document_dxf_64 | Original File (.DXF) | ", Items(screen)[0]);
            // Picking attachment 0, the original file, ends the wizard, so textView9 leaves the
            // screen and the SEND line is logged.
            Assert.DoesNotContain("textView9", Run("item ListView 0"));
            Assert.Contains("phone: SEND (chooser \"Send mail\") type=message/rfc822 SUBJECT=\"Sharing: Plan.dxf\" BCC=[ann@example.com, bob@example.org] "
                + "TEXT=\"Sending you the following file: Plan.dxf (", _phone.ToString());
            // The attachment stream points at the drawing's path on the device.
            Assert.Contains(" STREAM=file://" + Path.Combine(_folder, "sdcard", "TurboViewer", "Plan.dxf") + Environment.NewLine, _phone.ToString());

            // No attachment: the recipients only.
            Assert.Equal("    [7] image=res:@drawable/document_empty_64 | No Attachment", Items(Share(1, 1)).Last());
            Run("item ListView 7");
            // With no attachment, the subject and text are empty and the BCC holds only the
            // checked contact.
            Assert.Contains("phone: SEND (chooser \"Send mail\") type=message/rfc822 SUBJECT=\"\" BCC=[bob@example.org] TEXT=\"\"", _phone.ToString());
        }

        [Fact]
        public void SignsInToDropboxAndUploadsIntoTheOpenFolder()
        {
            // Destination 2 is Dropbox, with contact 1 checked.
            Share(2, 1);
            // Row 0 picks the original file; for a cloud destination this leads to the Upload To
            // folder step.
            var screen = Run("item ListView 0");
            Assert.Contains("  TextView textView9 \"Upload To\"", screen);
            // Assert.Single shows the Plans folder made in the constructor is the only folder
            // listed.
            Assert.StartsWith("    [0] image=res:@drawable/folder_blue | Plans | ", Assert.Single(Items(screen)));
            // Opening the folder makes it current, and textView5 shows its name.
            Assert.Contains("  TextView textView5 \"Plans\"", Run("item ListView 0"));

            // The wizard closes at once while the upload runs on a worker thread, so Until polls
            // for the announcement mail.
            Assert.DoesNotContain("textView9", Run("tap button17"));
            Until(() => _phone.ToString().Contains("SUBJECT=\"Posting Plan.dxf to Dropbox.\" BCC=[bob@example.org]"));
            Assert.Equal(Drawing, File.ReadAllText(Path.Combine(Plans, "Plan.dxf")));
        }

        [Fact]
        public void DisconnectSignsOutOfBoxAndSignsInAgain()
        {
            // Destination 3 is Box.Net, with no contacts checked.
            Share(3);
            Assert.Contains("  Button button18 \"Disconnect\"", Run("item ListView 0"));
            // tokens.txt holds the tokens issued so far; after the first sign-in it must hold
            // exactly one.
            var tokens = Path.Combine(_folder, "cloud", "Box.Net.server", "tokens.txt");
            var first = Assert.Single(File.ReadAllLines(tokens));

            // The stored token gives way to the one a new sign-in got; the folder step shows again,
            // now right after the first step.
            var screen = Run("tap button18");
            Assert.Contains("  TextView textView9 \"Upload To\"", screen);
            // The new token is whichever line differs from the first; Single requires exactly one
            // new line.
            var second = File.ReadAllLines(tokens).Except(new[] { first }).Single();
            // The Box file system is resolved from the app's container, so the check reads the
            // state the app itself holds.
            var box = ApplicationBase.InstanceResolver.Resolve<BoxNetApiFileSystem>();
            Assert.True(box.IsConnected);
            // The search covers the whole device folder, keeping only the access.token path that
            // contains BoxNet; Single requires exactly one such file.
            Assert.Contains(second, File.ReadAllText(Directory.GetFiles(_folder, "access.token", SearchOption.AllDirectories).Single(f => f.Contains("BoxNet"))));
            // button15 steps back to the first step, Share/Connect, which the Box step now
            // directly follows.
            Assert.Contains("  TextView textView9 \"Share/Connect\"", Run("tap button15"));
        }

        [Fact]
        public void AnUploadOntoATakenNameIsCancelledKeepsBothOrOverrides()
        {
            // A file already named Plan.dxf in Plans makes the upload raise the name conflict
            // dialog.
            var taken = Path.Combine(Plans, "Plan.dxf");
            File.WriteAllText(taken, "old");
            Share(2);
            // The first row 0 picks the attachment, and the second opens Plans.
            Run("item ListView 0");
            Run("item ListView 0");
            Assert.Contains("dialog \"Upload File\" \"A file with the same name already exists.\" [Override] [Keep both] [Cancel]", Run("tap button17"));
            // Cancel returns to the Plans folder step with nothing uploaded.
            Assert.Contains("  TextView textView5 \"Plans\"", Run("dialog Cancel"));

            Run("tap button17");
            // Keep both uploads under the name Plan (2).dxf and leaves the old file untouched.
            Assert.DoesNotContain("textView9", Run("dialog Keep both"));
            Until(() => _phone.ToString().Contains("SUBJECT=\"Posting Plan (2).dxf to Dropbox.\""));
            Assert.Equal("old", File.ReadAllText(taken));
            Assert.Equal(Drawing, File.ReadAllText(Path.Combine(Plans, "Plan (2).dxf")));

            // A second run through the wizard, this time answering Override.
            Share(2);
            Run("item ListView 0");
            Run("item ListView 0");
            Run("tap button17");
            Run("dialog Override");
            Until(() => _phone.ToString().Contains("SUBJECT=\"Posting Plan.dxf to Dropbox.\""));
            Assert.Equal(Drawing, File.ReadAllText(taken));
            // Only two files remain: Plan.dxf, now overwritten, and Plan (2).dxf from the first
            // run.
            Assert.Equal(2, Directory.GetFiles(Plans).Length);
        }

        /// <summary>The share button, the destination, the recipients checked, Next: the attach step.</summary>
        private string Share(int destination, params int[] contacts)
        {
            Run("tap ExportLayout");
            // Destination indexes follow the first step's list: 0 Manage Contacts, 1 Mail, 2
            // Dropbox, 3 Box.Net.
            Run("item ListView " + destination);
            foreach (var contact in contacts)
            {
                // Each index picks a row of the recipients list.
                Run("item mvx_MvxListView3 " + contact);
            }
            // button4 is the recipients page's Next; the returned screen is the attach step.
            return Run("tap button4");
        }

        private string Run(string command)
        {
            return _device.Execute(command);
        }

        /// <summary>The item lines of the wizard's list.</summary>
        private static string[] Items(string screen)
        {
            // Skips up to the first line containing " ListView" (with a leading space, so mvx_
            // lists do not match) and that line itself. It then keeps the following lines that
            // start with four spaces and "[", stopping at the first line that does not.
            return screen.Split(Environment.NewLine).SkipWhile(line => !line.Contains(" ListView")).Skip(1)
                .TakeWhile(line => line.StartsWith("    [")).ToArray();
        }

        /// <summary>Waits for an upload, which runs on a worker thread.</summary>
        private static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // Polls every 20 ms for up to 10 seconds.
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(20);
            }
            // done is checked once more, so running out of time fails the test rather than passing
            // silently.
            Assert.True(done());
        }
    }
}
