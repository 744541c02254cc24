/*
 * Checks the app's start through the scripted Device, with phone output discarded. The constructor
 * starts the device once on a fresh folder, so each test begins after a first start. One test
 * reads the splash screen of the free edition and taps through to the file manager rooted at
 * sdcard/TurboViewer. The other deletes a default document and a system file, starts again on the
 * same folder, and checks what is copied back and that the welcome does not return.
 */
using System;
using System.IO;
using DeviceProgram;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The start as the phone runs it: stubs/Device starts SplashScreen, Setup and the app in a
    /// temporary device folder. The phone and MvvmCross are static, hence the collection.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class StartTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-start-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// TextWriter.Null discards the phone's intents, which these tests never read.
        /// </summary>
        private readonly Device _device = new Device(TextWriter.Null);

        public StartTests()
        {
            _device.Start(_folder);
        }

        public void Dispose()
        {
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SplashShowsTheEditionStickersAndTheWelcomeAndATapOpensTheFileManager()
        {
            // "show" returns the current screen without acting on it; the first line names the
            // activity.
            var screen = Lines(_device.Execute("show"));
            Assert.Equal("activity SplashStickers", screen[0]);
            // The free viewer: both upgrades locked, and the buy button shown.
            Assert.Contains("  MvxImageView mvx_MvxImageView1 image=res:@drawable/feature_locked", screen);
            Assert.Contains("  MvxImageView proSticker image=res:@drawable/feature_locked", screen);
            Assert.Contains("  Button UpgradeStringId \"Upgrade\"", screen);
            Assert.Contains("  TextView textView1 \"Welcome\"", screen);
            Assert.Contains("  TextView textView2 \"TurboViewer\"", screen);

            screen = Lines(_device.Execute("tap buttonLoadFile"));
            Assert.Equal("activity FileManager", screen[0]);
            // The Navigator line holds the documents folder under the device's sdcard.
            Assert.Contains("  TextView Navigator \"" + Path.Combine(_folder, "sdcard", "TurboViewer") + "\"", screen);
        }

        [Fact]
        public void SecondStartCopiesTheDefaultDocumentsOnceAndTheSystemFilesWhenMissing()
        {
            var documents = Path.Combine(_folder, "sdcard", "TurboViewer");
            // Both files are deleted after the first start has copied them.
            File.Delete(Path.Combine(documents, "Plan.dxf"));
            File.Delete(Path.Combine(documents, ".System", "README.txt"));

            // This is the second start on the same folder.
            _device.Start(_folder);

            // Default documents are copied only on the first start, so the deleted drawing stays
            // gone.
            Assert.False(File.Exists(Path.Combine(documents, "Plan.dxf")));
            // The missing system file is copied back on this start.
            Assert.True(File.Exists(Path.Combine(documents, ".System", "README.txt")));
            // The welcome shows once per install.
            Assert.DoesNotContain("  TextView textView1 \"Welcome\"", Lines(_device.Execute("show")));
        }

        private static string[] Lines(string screen)
        {
            // Splits on Environment.NewLine, so each element is one line of the screen.
            return screen.Split(Environment.NewLine);
        }
    }
}
