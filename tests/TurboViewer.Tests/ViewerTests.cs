/*
 * Opens the sample drawing and test packages in the document viewer through the scripted Device.
 * Each test checks both the screen text and the state then reported by NativeMethods and by the
 * IDrawingController resolved from the app. Start restarts the device on the same folder and
 * leaves it on the file manager. Open then finds a file's grid row by name, selects it by index
 * and taps load, returning the screen lines. Tests that need Pro record a purchase through
 * FeatureSet and then call Start before opening anything; Dispose resets the static edition
 * fields. Pack builds .tap files with Packing, and Until polls for work handed to a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.InAppPurchase;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The document viewer and its popovers through stubs/Device on the sample Plan.dxf (layers 0,
    /// Walls, Furniture; views Entrance, Overview; layouts Model, Layout1), checked against what the
    /// native core stand-in then holds.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own device folder, removed by Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-viewer-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This log collects the phone's intents; the info test searches it for the browser VIEW
        /// lines.
        /// </summary>
        private readonly StringWriter _phone = new StringWriter();
        private readonly Device _device;

        public ViewerTests()
        {
            // The device exists before Start runs, so the constructor leaves every test on the
            // file manager.
            _device = new Device(_phone);
            Start();
        }

        private string Documents => Path.Combine(_folder, "sdcard", "TurboViewer");

        /// <summary>
        /// The controller is resolved on each access, so after a restart it returns the current
        /// registration.
        /// </summary>
        private static IDrawingController Controller => ApplicationBase.InstanceResolver.Resolve<IDrawingController>();

        public void Dispose()
        {
            _device.Stop();
            // The edition fields are static, so resetting them to Viewer keeps a Pro purchase from
            // one test out of the next.
            AppEdition.ApplicationBaseEdition = AppEdition.ApplicationEdition = ApplicationEdition.Viewer;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void OpensTheDrawingGoesFullScreenSavesAScreenshotAndGoesBack()
        {
            // Open returns the lines after the load tap, so index 0 is the viewer's activity.
            var screen = Open("Plan.dxf");
            Assert.Equal("activity DocumentViewer", screen[0]);
            Assert.Contains("  TextView fileName \"Plan.dxf\"", screen);
            // The progress ran and stopped with the load.
            Assert.Contains("  ProgressBar progressBar1 gone", screen);
            Assert.True(Controller.IsFileLoaded);
            Assert.Equal("Plan.dxf", Controller.LoadedFile.Name);

            // button10 enters full screen, hiding the left toolbar and showing the exit button.
            screen = Lines(_device.Execute("tap button10"));
            Assert.Contains("  LinearLayout LeftToolbarLayout gone", screen);
            Assert.Contains("  Button buttonFullScreen \"Exit full screen\"", screen);
            screen = Lines(_device.Execute("tap buttonFullScreen"));
            Assert.Contains("  LinearLayout LeftToolbarLayout", screen);
            Assert.Contains("  Button buttonFullScreen \"Exit full screen\" gone", screen);

            // button9 saves a screenshot to sdcard/Pictures. Single requires exactly one file
            // there, named Plan_ followed by digits, with a .jpg extension.
            _device.Execute("tap button9");
            Assert.Matches(@"^Plan_\d+\.jpg$", Path.GetFileName(Assert.Single(Directory.GetFiles(Path.Combine(_folder, "sdcard", "Pictures")))));

            // Back closes a popover first, then leaves; the popover opens again on the next drawing.
            _device.Execute("tap button3");
            // The first back only closes the popover; the second one leaves for the file manager.
            Assert.DoesNotContain("  Button layers_on_button \"All on\"", Lines(_device.Execute("back")));
            Assert.Equal("activity FileManager", Lines(_device.Execute("back"))[0]);
            Open("Plan.dxf");
            Assert.Contains("  Button layers_on_button \"All on\"", Lines(_device.Execute("tap button3")));
            Assert.Equal("activity FileManager", Lines(_device.Execute("tap buttonLoadFile"))[0]);
        }

        [Fact]
        public void LayersListTheDrawingsLayersAndSwitchThem()
        {
            Open("Plan.dxf");
            var screen = Lines(_device.Execute("tap button3"));
            // Each layer row shows its checked state and name, and all three layers are visible on
            // open.
            Assert.Contains("    [0] checked | 0", screen);
            Assert.Contains("    [1] checked | Walls", screen);
            Assert.Contains("    [2] checked | Furniture", screen);

            // Tapping row 1 unchecks Walls; LayersVisible confirms the change in the native state.
            Assert.Contains("    [1] unchecked | Walls", Lines(_device.Execute("item ListView 1")));
            Assert.Equal(new[] { true, false, true }, LayersVisible());
            // Invert flips each layer, so {true, false, true} becomes {false, true, false}.
            _device.Execute("tap layers_invert_button");
            Assert.Equal(new[] { false, true, false }, LayersVisible());
            _device.Execute("tap layers_on_button");
            Assert.Equal(new[] { true, true, true }, LayersVisible());
            _device.Execute("tap layers_off_button");
            Assert.Equal(new[] { false, false, false }, LayersVisible());

            // Markup starts visible, and checkBox1 turns it off.
            Assert.True(NativeMethods.IsMarkupVisible());
            _device.Execute("tap checkBox1");
            Assert.False(NativeMethods.IsMarkupVisible());
        }

        [Fact]
        public void LayoutsListTheDrawingsLayoutsSwitchThemAndSetTheUnits()
        {
            Open("Plan.dxf");
            // button4 opens the layouts popover, which also shows the markup units in textView3.
            var screen = Lines(_device.Execute("tap button4"));
            Assert.Contains("    [0] Model", screen);
            Assert.Contains("    [1] Layout1", screen);
            Assert.Contains("  TextView textView3 \"(m) Meters\"", screen);

            _device.Execute("item mvx_MvxListView3 1");
            // Selecting row 1 makes layout index 1 current in the native core.
            Assert.Equal(1, NativeMethods.GetCurrentLayoutIndex());

            // Tapping the units line lists the units; row 2 is Feet.
            Assert.Contains("    [2] (ft) Feet", Lines(_device.Execute("tap textView3")));
            screen = Lines(_device.Execute("item mvx_MvxListView4 2"));
            Assert.Contains("  TextView textView3 \"(ft) Feet\"", screen);
            Assert.Contains("    [1] Layout1", screen);
            // The chosen unit is stored on the active markup scene.
            Assert.Equal(UnitsValue.Feet, Controller.MarkupController.GetMarkupSceneUnits(Controller.MarkupController.GetActiveMarkUpScene()));
            // Back closes the popover; reopening it shows that Feet was kept.
            _device.Execute("back");
            Assert.Contains("  TextView textView3 \"(ft) Feet\"", Lines(_device.Execute("tap button4")));
        }

        [Fact]
        public void ViewsSetNamedStandardAndIsoViewsAndThePerspectiveLens()
        {
            // The perspective page comes with Pro, bought here.
            FeatureSet.SetPurchased(PurchaseProductType.TurboViewerProUpgrade.ProductId(), DateTime.Now);
            // Start runs after the purchase, before the drawing opens.
            Start();
            Open("Plan.dxf");
            // button5 opens the views popover, with tabs on the indicator and the named views
            // list.
            var screen = Lines(_device.Execute("tap button5"));
            Assert.Contains("    [0] Views", screen);
            Assert.Contains("    [1] Perspective", screen);
            Assert.Contains("    [0] Entrance", screen);
            Assert.Contains("    [1] Overview", screen);

            // A 3D model opens in perspective; an iso view is a parallel one from aside.
            Assert.True(NativeMethods.IsPerspectiveEnabled());
            // The NE iso button turns perspective off.
            _device.Execute("tap views_isobutton_ne");
            Assert.False(NativeMethods.IsPerspectiveEnabled());
            // The test uses element 9 of the 16-float view matrix as its sign of the view's
            // direction. It must be non-zero, to 3 decimal places, after the iso view, and exactly
            // 0 after a named view.
            Assert.NotEqual(0, ViewMatrix()[9], 3);
            // A named view looks from the top.
            _device.Execute("item views_grid 1");
            // The named view is applied on a worker thread, so the matrix is polled.
            Until(() => ViewMatrix()[9] == 0);

            // Indicator 1 switches to the Perspective tab, where the toggle starts unchecked.
            screen = Lines(_device.Execute("item indicator 1"));
            Assert.Contains("  ToggleButton views_perspective_toggle \"Perspective\" unchecked", screen);
            _device.Execute("tap views_perspective_toggle");
            Assert.True(NativeMethods.IsPerspectiveEnabled());
            // Row 2 of the perspective list shows the lens length edit box, holding 48.
            Assert.Contains("  EditText views_precision_edittext \"48\"", Lines(_device.Execute("item mvx_MvxListView5 2")));
            Assert.Equal(48, NativeMethods.GetLensLength());
            // Typing 60 updates the native lens length directly.
            _device.Execute("type views_precision_edittext 60");
            Assert.Equal(60, NativeMethods.GetLensLength());
        }

        [Fact]
        public void RenderSetsTheVisualStyleTheBackgroundAndTheChecks()
        {
            Open("Plan.dxf");
            // button6 opens the render popover, with wireframe selected on open.
            var screen = Lines(_device.Execute("tap button6"));
            Assert.Contains("  ToggleButton WireFrame \"Wireframe\" checked", screen);
            // X-ray, edges and materials come with Pro.
            Assert.Contains("  ToggleButton toggleButton1 \"X-ray\" unchecked gone", screen);
            Assert.Contains("  ToggleButton toggleButton2 \"Shaded with edges\" unchecked gone", screen);
            Assert.Contains("  ToggleButton toggleButton3 \"Quality\" unchecked disabled", screen);

            _device.Execute("tap HiddenLine");
            // The render mode changes on a worker thread, so it is polled until it reaches the
            // value the test expects.
            Until(() => NativeMethods.GetRenderMode() == 1);
            // The screen is re-read after the mode change to check that the toggles moved.
            screen = Lines(_device.Execute("show"));
            Assert.Contains("  ToggleButton HiddenLine \"Hidden line\" checked", screen);
            Assert.Contains("  ToggleButton WireFrame \"Wireframe\" unchecked", screen);

            _device.Execute("tap toggleButton3");
            Assert.True(NativeMethods.GetIsQualityRenderEnabled());
            _device.Execute("tap toggleButton4");
            Assert.True(NativeMethods.GetIsGrayscaleEnabled());
            _device.Execute("tap backgroundBlue");
            // The background colour is read back as three out values and compared with the exact
            // triple expected for backgroundBlue.
            NativeMethods.GetBGColor(out var red, out var green, out var blue);
            Assert.Equal((20, 20, 118), (red, green, blue));

            // Shaded with edges, which comes with Pro, is lit as shaded is.
            FeatureSet.SetPurchased(PurchaseProductType.TurboViewerProUpgrade.ProductId(), DateTime.Now);
            Start();
            Open("Plan.dxf");
            _device.Execute("tap button6");
            _device.Execute("tap WireFrame");
            screen = Lines(_device.Execute("tap toggleButton2"));
            // After Shaded with edges, toggles 5 and 6 must not end with " disabled".
            Assert.Contains(screen, line => line.StartsWith("  ToggleButton toggleButton5 ") && !line.EndsWith(" disabled"));
            Assert.Contains(screen, line => line.StartsWith("  ToggleButton toggleButton6 ") && !line.EndsWith(" disabled"));
        }

        [Fact]
        public void SettingsTabsSwitchTheNavigationAndTheWarnings()
        {
            Open("Plan.dxf");
            // button8 opens settings, with two tabs.
            var screen = Lines(_device.Execute("tap button8"));
            Assert.Contains("    [0] Touch Gesture", screen);
            Assert.Contains("    [1] Warnings", screen);
            // On tab 0, toggleButton1 and toggleButton2 switch free transform and auto 2D/3D in
            // the native core.
            _device.Execute("tap toggleButton1");
            Assert.True(NativeMethods.GetIsFreeTransformON());
            _device.Execute("tap toggleButton2");
            Assert.True(NativeMethods.GetIsSwitchAuto2D3D());

            // The toggle ids are reused per tab. On the Warnings tab, toggleButton1 is absent and
            // toggleButton3 is Missing files.
            screen = Lines(_device.Execute("item indicator 1"));
            Assert.Contains("  ToggleButton toggleButton3 \"Missing files\" checked", screen);
            Assert.DoesNotContain(screen, line => line.Contains("toggleButton1"));
            _device.Execute("tap toggleButton3");
            // The missing-files warning is stored in the settings manager resolved through Mvx.
            Assert.False(Mvx.Resolve<ISettingsManager>().MissingWarning);
            // Only a change in DeleteWarning is checked, not its direction.
            var deleteWarning = Controller.DeleteWarning;
            _device.Execute("tap toggleButton4");
            Assert.NotEqual(deleteWarning, Controller.DeleteWarning);
            _device.Execute("tap toggleButton6");
            Assert.False(NativeMethods.GetIsWebConvertingWarningON());
        }

        [Fact]
        public void InfoShowsTheAboutOpensTheBrowserAndTellsTheBuildNumber()
        {
            Open("Plan.dxf");
            var screen = Lines(_device.Execute("tap buttonInfo"));
            Assert.Contains("  TextView textView1 \"About TurboViewer\"", screen);
            Assert.Contains("  TextView VersionStringId \"1.0\"", screen);

            // Each of these taps logs a VIEW intent to the phone; both are matched below.
            _device.Execute("tap SignUpButton");
            _device.Execute("tap InfoLinkButtonId");
            Assert.Contains("phone: VIEW (chooser \"Open with\") data=http://activate.vendor.example/TurboApps.aspx?productpage=TVS", _phone.ToString());
            Assert.Contains("phone: VIEW (chooser \"Open with\") data=https://docs.vendor.example/wiki/spaces/TUA/pages", _phone.ToString());
            // Tapping the version line opens a dialog with the build number.
            Assert.Contains("dialog \"Version\" \"1\" [OK]", Lines(_device.Execute("tap VersionStringId")));
        }

        [Fact]
        public void AFormatTheEditionLacksIsRefusedAndTheFileManagerComesBack()
        {
            // A .tap is opened whatever it holds; its drawing is checked once unpacked.
            Pack("Chair.tap", "Chair.skp", "solid");
            Pack("Manual.tap", "Manual.pdf", "%PDF");
            Pack("Door.tap", "Door.skp", "solid");
            Start();

            // In the free edition, an .skp inside a package is refused with the upgrade message,
            // and a PDF is refused as an unsupported source.
            Assert.Contains("dialog \"\" \"This version doesn't support this file format. Please upgrade.\" [OK]", Open("Chair.tap"));
            Assert.Equal("activity FileManager", Lines(_device.Execute("dialog OK"))[0]);
            Assert.Contains("dialog \"\" \"Unsupported source file format\" [OK]", Open("Manual.tap"));
            Assert.Equal("activity FileManager", Lines(_device.Execute("dialog OK"))[0]);
            // Back closes the alert as OK does.
            Open("Door.tap");
            Assert.Equal("activity FileManager", Lines(_device.Execute("back"))[0]);
        }

        [Fact]
        public void ATapArchiveIsUnpackedBesideItOrOverAnExistingDrawingOrBesideItUnderANewName()
        {
            // House.tap holds a copy of the sample under the name House.dxf.
            Pack("House.tap", "House.dxf", File.ReadAllText(Path.Combine(Documents, "Plan.dxf")));
            Start();

            var screen = Open("House.tap");
            Assert.Contains("  TextView fileName \"House.dxf\"", screen);
            // The layer names match the sample's, which shows the unpacked drawing is what loaded.
            Assert.Equal(new[] { "0", "Walls", "Furniture" }, Controller.Layers.Select(layer => layer.Name));

            // Now the drawing is there, changed: the archive may overwrite it or go beside it.
            File.WriteAllText(Path.Combine(Documents, "House.dxf"), "  0\nSECTION\n  2\nTABLES\n  0\nTABLE\n  2\nLAYER\n  0\nLAYER\n  2\nOld\n  0\nENDTAB\n  0\nENDSEC\n  0\nEOF\n");
            _device.Execute("tap buttonLoadFile");
            screen = Open("House.tap");
            // Because House.dxf now exists, opening the archive asks whether to save as a new name
            // or overwrite.
            Assert.Contains("dialog \"Save file\" \"\" [Save as...] [Overwrite]", screen);
            Assert.Contains("  TextView textView2 \"House.dxf\"", screen);
            _device.Execute("dialog Save as...");
            // The typed name gets the drawing's extension, and the file on disk keeps the Old
            // layer.
            _device.Execute("type editText1 House2");
            Assert.Contains("  TextView fileName \"House2.dxf\"", Lines(_device.Execute("dialog Ok")));
            Assert.Contains("\nOld\n", File.ReadAllText(Path.Combine(Documents, "House.dxf")));

            _device.Execute("tap buttonLoadFile");
            Open("House.tap");
            // Overwrite replaces House.dxf with the packed drawing, whose layers are back to the
            // sample's.
            Assert.Contains("  TextView fileName \"House.dxf\"", Lines(_device.Execute("dialog Overwrite")));
            Assert.Equal(new[] { "0", "Walls", "Furniture" }, Controller.Layers.Select(layer => layer.Name));
        }

        [Fact]
        public void MissingReferencesAreWarnedOfUnlessTheWarningIsOff()
        {
            // Site.dxf comes from the test output's Data folder; the two files it names are not in
            // the documents.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Site.dxf"), Path.Combine(Documents, "Site.dxf"));
            Start();

            var screen = Open("Site.dxf");
            // The warning dialog lists both missing files.
            Assert.Contains("dialog \"Warning\" \"\" [Ok]", screen);
            Assert.Contains("    [0] survey.dwg", screen);
            Assert.Contains("    [1] photo.jpg", screen);

            _device.Execute("dialog Ok");
            // The missing-files warning is turned off through the Warnings tab of settings.
            _device.Execute("tap button8");
            _device.Execute("item indicator 1");
            _device.Execute("tap toggleButton3");
            _device.Execute("back");
            _device.Execute("tap buttonLoadFile");
            // No line of the reopened screen starts with "dialog".
            Assert.DoesNotContain(Open("Site.dxf"), line => line.StartsWith("dialog"));
        }

        [Fact]
        public void ARemoteFormatAsksForTheCloudConversion()
        {
            // The Pro purchase is recorded, and the .skp is written directly into the documents.
            FeatureSet.SetPurchased(PurchaseProductType.TurboViewerProUpgrade.ProductId(), DateTime.Now);
            File.WriteAllText(Path.Combine(Documents, "Chair.skp"), "solid");
            Start();

            const string question = "dialog \"\" \"File conversion required.\\nConvert with cloud server?\" [OK] [Cancel]";
            // Cancel returns to the file manager without keeping the answer, so the next open asks
            // again.
            Assert.Contains(question, Open("Chair.skp"));
            Assert.Equal("activity FileManager", Lines(_device.Execute("dialog Cancel"))[0]);
            Assert.Contains(question, Open("Chair.skp"));
            Assert.Equal("activity DocumentViewer", Lines(_device.Execute("dialog OK"))[0]);
            // Saying OK creates the drawing's cache folder.
            Assert.True(Directory.Exists(CacheFolder("Chair.skp")));
        }

        /// <summary>The phone started afresh, on the file manager (its contact manager prompt cancelled).</summary>
        private void Start()
        {
            // Each Start reuses the same folder, so files from earlier steps stay.
            _device.Start(_folder);
            _device.Execute("tap buttonLoadFile");
            _device.Execute("tap button2");
        }

        /// <summary>Picks the file in the file manager's grid and opens it.</summary>
        private string[] Open(string name)
        {
            // For a row such as "    [3] Plan.dxf | …", the index is the text from position 5 up
            // to "]", here "3". Single requires exactly one row containing " name |".
            var row = Lines(_device.Execute("show")).Single(line => line.StartsWith("    [") && line.Contains(" " + name + " |"));
            _device.Execute("item mvx_MvxGridView1 " + row.Substring(5, row.IndexOf(']') - 5));
            return Lines(_device.Execute("tap buttonLoadFile"));
        }

        /// <summary>A .tap in the documents holding one drawing.</summary>
        private void Pack(string tap, string drawing, string content)
        {
            // The source drawing is written to the device folder's root, outside the documents.
            var source = Path.Combine(_folder, drawing);
            File.WriteAllText(source, content);
            // With no markup folders, an empty data folder and an empty list, the package holds
            // only the drawing.
            Packing.PackDirectory(Path.Combine(Documents, tap), new[] { source }, new string[0], new string[0], string.Empty, new List<string>());
        }

        private string CacheFolder(string name)
        {
            // A LocalFile is built for the path only to read its CacheFolderPath.
            return new LocalFile(new LocalFileSystem(), new FileInfo(Path.Combine(Documents, name))).CacheFolderPath;
        }

        private static bool[] LayersVisible()
        {
            // Visibility is read from the native core for each layer index, in order.
            return Enumerable.Range(0, NativeMethods.GetLayersCount()).Select(NativeMethods.IsLayerVisible).ToArray();
        }

        private static float[] ViewMatrix()
        {
            var matrix = new float[16];
            // The native call fills the 16-element array passed to it.
            NativeMethods.GetViewMatrix(matrix, 16);
            return matrix;
        }

        /// <summary>Waits for work a command handed to a worker thread.</summary>
        private static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // Polls every 20 ms for up to 5 seconds; the final check fails the test on timeout.
            while (!done() && clock.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private static string[] Lines(string screen)
        {
            // Splits on Environment.NewLine, one element per screen line.
            return screen.Split(Environment.NewLine);
        }
    }
}
