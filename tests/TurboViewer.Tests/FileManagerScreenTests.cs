/*
 * Exercises the file manager screen through the simulated device's text commands, checking both
 * the rendered screen and the files on disk. The constructor starts the device in a temporary
 * folder and adds a Sub folder holding Other.dxf. It copies the Plan.dxf already in the storage
 * root to Site.dxf, then opens the file manager and cancels the contact prompt, so each test
 * begins on the root listing. Do runs commands in order and returns only the last screen as lines,
 * and Rows extracts the grid's item rows from it. Dispose stops the device and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cirrious.CrossCore;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.InAppPurchase;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The file manager screen driven through the device as a user does it, on a phone whose storage
    /// root holds the folder Sub (with Other.dxf) and the drawings Plan.dxf and Site.dxf. Buttons
    /// (designer ids): ParentFM up, button10 edit, button11 new folder, button12 search, button13
    /// preview, button6 open in, buttonInfo, button8 buy; in edit mode each row's check box checkBox1
    /// and button14 copy, button15 cut, button16 paste, button17 delete, button18 rename.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class FileManagerScreenTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-fm-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter _phone = new StringWriter();
        private readonly Device _device;
        private readonly string _root;

        public FileManagerScreenTests()
        {
            _device = new Device(_phone);
            _device.Start(_folder);
            // The root the file manager shows, under the device's sdcard folder. Plan.dxf is
            // already there once the device has started.
            _root = Path.Combine(_folder, "sdcard", "TurboViewer");
            Directory.CreateDirectory(Path.Combine(_root, "Sub"));
            File.WriteAllText(Path.Combine(_root, "Sub", "Other.dxf"), "other");
            // Site.dxf gets Plan.dxf's contents, so after a replace both pasted files read the
            // same as the original plan.
            File.Copy(Path.Combine(_root, "Plan.dxf"), Path.Combine(_root, "Site.dxf"));
            // The contact manager's prompt comes first; Cancel closes it.
            Do("tap buttonLoadFile", "tap button2");
        }

        public void Dispose()
        {
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ListsTheRootWithFoldersFirstEntersAFolderAndGoesUp()
        {
            var screen = Do("show");
            Assert.Equal("activity FileManager", screen[0]);
            Assert.Contains("  TextView Navigator \"" + _root + "\"", screen);
            // The folder is listed first, then the files: row 0 Sub, row 1 Plan.dxf, row 2
            // Site.dxf.
            Assert.Equal(new[] { "[0] Sub", "[1] Plan.dxf", "[2] Site.dxf" }, Rows(screen));

            // Selecting row 0 enters Sub, and the navigator shows its path.
            screen = Do("item mvx_MvxGridView1 0");
            Assert.Contains("  TextView Navigator \"" + Path.Combine(_root, "Sub") + "\"", screen);
            Assert.Equal(new[] { "[0] Other.dxf" }, Rows(screen));

            screen = Do("tap ParentFM");
            Assert.Contains("  TextView Navigator \"" + _root + "\"", screen);
            Assert.Equal(3, Rows(screen).Length);
            // Each refresh scrolls the list through the view (it once threw here).
            Assert.DoesNotContain("error", _phone.ToString());
        }

        [Fact]
        public void SearchKeepsTheItemsWhoseNameMatches()
        {
            // The search box stays hidden until the search button is tapped.
            Assert.Contains("  EditText editText1 gone", Do("show"));
            Do("tap button12");
            // Typing "Si" leaves only Site.dxf. Typing with no text restores all three rows.
            Assert.Equal(new[] { "[0] Site.dxf" }, Rows(Do("type editText1 Si")));
            Assert.Equal(3, Rows(Do("type editText1")).Length);
        }

        [Fact]
        public void PreviewShowsTheTappedFile()
        {
            Assert.Contains("  BindableViewPager PreviewControl gone", Do("show"));
            // The preview opens on Plan.dxf, and selecting row 2 switches it to Site.dxf.
            var screen = Do("tap button13");
            Assert.Contains("  TextView fileName \"Plan.dxf\"", screen);
            Assert.Contains("  MvxImageView imageView1 image=res:@drawable/document_dxf_64", screen);
            Assert.Contains("  TextView fileName \"Site.dxf\"", Do("item mvx_MvxGridView1 2"));
        }

        [Fact]
        public void AddsAFolderAndNamesIt()
        {
            var screen = Do("tap button11");
            // The new folder dialog pre-fills "New Folder". After typing "Drawings" and Ok, only
            // Drawings exists, and it is listed first as a folder.
            Assert.Contains("dialog \"New Folder\" \"\" [Ok] [Cancel]", screen);
            Assert.Contains("  EditText editText1 \"New Folder\"", screen);

            screen = Do("type editText1 Drawings", "dialog Ok");
            Assert.True(Directory.Exists(Path.Combine(_root, "Drawings")));
            Assert.False(Directory.Exists(Path.Combine(_root, "New Folder")));
            Assert.Equal("[0] Drawings", Rows(screen)[0]);
        }

        [Fact]
        public void RenamesTheCheckedFileKeepingItsExtension()
        {
            // Edit mode adds a check box state to each row, and checking row 1 marks Plan.dxf.
            Assert.Equal("[1] checked | Plan.dxf", Rows(Do("tap button10", "tap checkBox1 1"))[1]);
            var screen = Do("tap button18");
            Assert.Contains("dialog \"Rename File\" \"\" [Ok] [Cancel] [Skip]", screen);
            // The rename field holds the name without its extension. Entering "Ground" gives
            // Ground.dxf, and Plan.dxf is gone.
            Assert.Contains("  EditText editText1 \"Plan\"", screen);

            Do("type editText1 Ground", "dialog Ok");
            Assert.True(File.Exists(Path.Combine(_root, "Ground.dxf")));
            Assert.False(File.Exists(Path.Combine(_root, "Plan.dxf")));
        }

        [Fact]
        public void CopiesAndCutsCheckedFilesIntoAFolder()
        {
            // Copy the checked Plan.dxf, then enter Sub. There nothing is checked, so Copy shows
            // as disabled. The paste then copies Plan.dxf and leaves the original in the root.
            var screen = Do("tap button10", "tap checkBox1 1", "tap button14", "item mvx_MvxGridView1 0");
            // Nothing is checked in the folder entered, so the commands on checked items are off.
            Assert.Contains("  Button button14 \"Copy\" disabled", screen);
            Do("tap button16");
            Assert.True(File.Exists(Path.Combine(_root, "Sub", "Plan.dxf")));
            Assert.True(File.Exists(Path.Combine(_root, "Plan.dxf")));

            // Back at the root, Site.dxf (row 2) is cut and pasted into Sub, which moves it.
            // Afterwards every row in Sub is unchecked.
            screen = Do("tap ParentFM", "tap checkBox1 2", "tap button15", "item mvx_MvxGridView1 0", "tap button16");
            Assert.True(File.Exists(Path.Combine(_root, "Sub", "Site.dxf")));
            Assert.False(File.Exists(Path.Combine(_root, "Site.dxf")));
            Assert.Equal(new[] { "[0] unchecked | Other.dxf", "[1] unchecked | Plan.dxf", "[2] unchecked | Site.dxf" }, Rows(screen));
        }

        [Fact]
        public void PasteConflictDialogSkipsReplacesAndAppliesToAll()
        {
            var plan = File.ReadAllText(Path.Combine(_root, "Plan.dxf"));
            // Files already in Sub with other contents make both pasted files conflict.
            File.WriteAllText(Path.Combine(_root, "Sub", "Plan.dxf"), "old plan");
            File.WriteAllText(Path.Combine(_root, "Sub", "Site.dxf"), "old site");
            Do("tap button10", "tap checkBox1 1", "tap checkBox1 2", "tap button14", "item mvx_MvxGridView1 0");

            // Skip keeps the existing file; the next conflict asks again.
            var screen = Do("tap button16");
            Assert.Contains("dialog \"Copy File\" \"\" [Ok] [Cancel] [Skip]", screen);
            Assert.Contains("  TextView textView1 \"Do you want to replace this file\"", screen);
            Assert.Contains("  CheckBox checkBox1 \"Do this for all conflicts\" unchecked", screen);
            screen = Do("dialog Skip");
            Assert.Equal("old plan", File.ReadAllText(Path.Combine(_root, "Sub", "Plan.dxf")));
            // Ok replaces it.
            Assert.Contains("  TextView textView2 \"Site.dxf\"", screen);
            Do("dialog Ok");
            Assert.Equal(plan, File.ReadAllText(Path.Combine(_root, "Sub", "Site.dxf")));

            // With the check box one answer covers every conflict.
            File.WriteAllText(Path.Combine(_root, "Sub", "Site.dxf"), "old site");
            screen = Do("tap button16", "tap checkBox1", "dialog Ok");
            Assert.DoesNotContain(screen, line => line.StartsWith("dialog", StringComparison.Ordinal));
            Assert.Equal(plan, File.ReadAllText(Path.Combine(_root, "Sub", "Plan.dxf")));
            Assert.Equal(plan, File.ReadAllText(Path.Combine(_root, "Sub", "Site.dxf")));
        }

        [Fact]
        public void DeletesTheCheckedFolderOnlyAfterConfirming()
        {
            // Row 0 is the Sub folder. Its delete dialog names the folder and leaves it in place
            // on Cancel.
            var screen = Do("tap button10", "tap checkBox1 0", "tap button17");
            Assert.Contains("dialog \"Delete Folder\" \"\" [Ok] [Cancel]", screen);
            Assert.Contains("  TextView textView1 \"Are you sure you want to delete this folder?\\nSub\\n\"", screen);
            Do("dialog Cancel");
            Assert.True(Directory.Exists(Path.Combine(_root, "Sub")));

            screen = Do("tap button17", "dialog Ok");
            Assert.False(Directory.Exists(Path.Combine(_root, "Sub")));
            Assert.Equal(new[] { "[0] unchecked | Plan.dxf", "[1] unchecked | Site.dxf" }, Rows(screen));
        }

        [Fact]
        public void OpenInHandsTheSelectedFileToAnotherApp()
        {
            // Selecting Site.dxf and tapping Open In sends a VIEW intent through an "Open with"
            // chooser carrying the file URI.
            Do("item mvx_MvxGridView1 2", "tap button6");
            Assert.Contains("phone: VIEW (chooser \"Open with\") data=file://" + Path.Combine(_root, "Site.dxf"), _phone.ToString());
        }

        [Fact]
        public void InfoOpensTheAboutPopover()
        {
            Assert.Contains("  LinearLayout infoWndId", Do("tap buttonInfo"));
        }

        [Fact]
        public void BuyShowsUntilTheProUpgradeIsBoughtAndOpensThePurchaseList()
        {
            // Before any purchase the Buy button is visible and opens the purchase list.
            Assert.Contains("  Button button8 \"Buy\"", Do("show"));
            Assert.Equal("activity iap_list", Do("tap button8")[0]);

            // Records the Pro purchase through the settings manager. After a restart the Buy
            // button is gone.
            Mvx.Resolve<ISettingsManager>().Purchase(PurchaseProductType.TurboViewerProUpgrade.ProductId());
            _device.Start(_folder);
            Assert.Contains("  Button button8 \"Buy\" gone", Do("tap buttonLoadFile"));
        }

        [Fact]
        public void MenuOpensTheSettingsWhichTheSettingsManagerReads()
        {
            var screen = Do("menu Application Settings");
            Assert.Equal("activity SettingsActivity", screen[0]);
            // screen[2] is the first row of the settings list. Row 0, the missing components
            // warning, starts checked.
            Assert.StartsWith("    [0] Missing components warning | ", screen[2]);
            Assert.EndsWith(" | checked", screen[2]);

            // Tapping the row unchecks it. LoadSettings reads the stored value again, and
            // MissingWarning reads false, so the change was saved.
            Assert.EndsWith(" | unchecked", Do("item list 0")[2]);
            var settings = Mvx.Resolve<ISettingsManager>();
            settings.LoadSettings();
            Assert.False(settings.MissingWarning);
            Assert.Equal("activity FileManager", Do("back")[0]);
        }

        /// <summary>The screen after the last command, a line each.</summary>
        private string[] Do(params string[] commands)
        {
            // With no commands the result is the empty screen, which splits into one empty line.
            var screen = string.Empty;
            foreach (var command in commands)
            {
                screen = _device.Execute(command);
            }
            return screen.Split(Environment.NewLine);
        }

        /// <summary>The file list's rows without their icons and dates.</summary>
        private static string[] Rows(string[] screen)
        {
            // Skips to the grid's header line and takes the item lines starting with "    [". It
            // then cuts the four-space indent and everything from the last " | " onward, and
            // removes the "image=… | " part. For example, "    [1] image=x | checked | Plan.dxf |
            // d" becomes "[1] checked | Plan.dxf".
            return screen.SkipWhile(line => line != "  VelrilinMvxGridView mvx_MvxGridView1").Skip(1).TakeWhile(line => line.StartsWith("    [", StringComparison.Ordinal))
                .Select(line => Regex.Replace(line.Substring(4, line.LastIndexOf(" | ", StringComparison.Ordinal) - 4), @"image=\S* \| ", string.Empty)).ToArray();
        }
    }
}
