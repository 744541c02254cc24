/*
 * Drives the app through the simulated device to check how purchases set the edition, what the
 * purchase list and file manager show, and how the web banner rotates and takes newer pages. Each
 * test starts the device in its own temporary folder. Dispose stops the device, resets the static
 * edition fields to Viewer and deletes the folder. Purchases are recorded with
 * FeatureSet.SetPurchased or the settings manager, and the device is started again before the
 * edition is checked. Each screen comes back as text and is split into lines for the assertions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App.StandIn;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.InAppPurchase;
using Velrilin.Design.TurboViewer.Views;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The edition, the purchase list and the web banner, through stubs/Device in a temporary device
    /// folder. A run is unpaid; a purchase is only ever the test's own FeatureSet.SetPurchased call.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class EditionTests : IDisposable
    {
        /// <summary>
        /// These are the image resources a purchase-list row or feature image shows while its
        /// product is unbought and after it is bought.
        /// </summary>
        private const string Locked = "res:@drawable/feature_locked";
        private const string Unlocked = "res:@drawable/feature_unlocked";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-edition-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects what the device reports to the phone, such as the intents it opens. The banner
        /// tests read it to see that a browser link was launched.
        /// </summary>
        private readonly StringWriter _phone = new StringWriter();
        private readonly Device _device;

        public EditionTests()
        {
            _device = new Device(_phone);
            _device.Start(_folder);
        }

        public void Dispose()
        {
            _device.Stop();
            // The edition fields are static, so without this reset a purchase made in one test
            // would carry into the next.
            AppEdition.ApplicationBaseEdition = AppEdition.ApplicationEdition = ApplicationEdition.Viewer;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void PurchaseListShowsTheEditionsProductsNoneBoughtAndReturnsToTheFileManager()
        {
            // From the start screen the upgrade entry opens the purchase list. Each row holds its
            // index, the lock image, the product title and its features.
            var screen = Lines(_device.Execute("tap UpgradeStringId"));
            Assert.Equal("activity iap_list", screen[0]);
            Assert.Contains("    [0] image=" + Locked + " | TurboViewX upgrade | No advertising, Layers On/Off support, View Layouts", screen);
            Assert.Contains(screen, line => line.StartsWith("    [1] image=" + Locked + " | TurboViewPro upgrade | "));

            // button1 on the purchase list returns to the file manager.
            Assert.Equal("activity FileManager", Lines(_device.Execute("tap button1"))[0]);
            // The file manager's Buy opens the same list.
            Phone.Run(() => FileManagerViewModel().BuyCommand.Execute(null));
            Assert.Equal("activity iap_list", Lines(_device.Execute("show"))[0]);
        }

        [Fact]
        public void ABoughtProductBecomesTheEditionTheHighestWinsAndTheGatesOpen()
        {
            // With only the X product bought and the device restarted, the edition is ViewerX. The
            // X feature image is unlocked while the Pro sticker stays locked.
            FeatureSet.SetPurchased(PurchaseProductType.TurboViewerXUpgrade.ProductId(), DateTime.Now);
            _device.Start(_folder);
            Assert.Equal(ApplicationEdition.ViewerX, AppEdition.ApplicationEdition);
            var screen = Lines(_device.Execute("show"));
            Assert.Contains("  MvxImageView mvx_MvxImageView1 image=" + Unlocked, screen);
            Assert.Contains("  MvxImageView proSticker image=" + Locked, screen);
            screen = Lines(_device.Execute("tap UpgradeStringId"));
            Assert.Contains(screen, line => line.StartsWith("    [0] image=" + Unlocked + " | TurboViewX upgrade | "));
            Assert.Contains(screen, line => line.StartsWith("    [1] image=" + Locked + " | TurboViewPro upgrade | "));
            // No advertising with X, and Pro is still for sale.
            Assert.DoesNotContain(Lines(_device.Execute("tap button1")), line => line.Contains("webView"));
            Assert.True(FileManagerViewModel().IsBuyAvailable);

            // With both products bought, the higher one, Pro, becomes the edition. This allows
            // perspective and .dwf files, and Buy is no longer offered.
            FeatureSet.SetPurchased(PurchaseProductType.TurboViewerProUpgrade.ProductId(), DateTime.Now);
            _device.Start(_folder);
            Assert.Equal(ApplicationEdition.ViewerPro, AppEdition.ApplicationEdition);
            Assert.True(AppEdition.IsPerspectiveAllowed);
            Assert.Equal(SupportedExtension.Supported, AppEdition.IsExtensionSupported(".dwf"));
            Assert.Contains("  MvxImageView proSticker image=" + Unlocked, Lines(_device.Execute("show")));
            // Goes to the file manager so that FileManagerViewModel can cast the top activity.
            _device.Execute("tap buttonLoadFile");
            Assert.False(FileManagerViewModel().IsBuyAvailable);
        }

        [Fact]
        public void TheBannerShowsItsPagesInTurnAndItsLinkOpensTheBrowser()
        {
            var screen = Lines(_device.Execute("tap buttonLoadFile"));
            Assert.Contains("  BindableWebView webView url=" + Page("ad_1.html"), screen);

            // What the banner's 10 s timer runs.
            Banner().UpdateBanner(null);
            Assert.Contains("  BindableWebView webView url=" + Page("ad_2.html"), Lines(_device.Execute("show")));
            Banner().UpdateBanner(null);
            Assert.Contains("  BindableWebView webView url=" + Page("ad_1.html"), Lines(_device.Execute("show")));

            // Tapping the banner opens its link as a VIEW intent, which shows up in the phone log.
            _device.Execute("tap webView");
            Assert.Contains("phone: VIEW data=http://www.example.com/turboviewer/x", _phone.ToString());
        }

        [Fact]
        public void SetupTakesTheBannerServersNewerPagesInPlaceOfTheShippedOnes()
        {
            // Lays out a served banner inside the device folder: version "2" in version.txt one
            // level up, and a single page whose link differs from the shipped one.
            var served = Path.Combine(_folder, "banner", "Test", "DocumentsWebBanner");
            Directory.CreateDirectory(served);
            File.WriteAllText(Path.Combine(served, "..", "version.txt"), "2");
            File.WriteAllText(Path.Combine(served, "ad_1.html"), "<a href=\"http://www.example.com/new\">New</a>");

            _device.Start(_folder);
            var clock = Stopwatch.StartNew();
            // The update happens in the background, so the test polls BannerVersion every 20 ms
            // for up to 10 s. If it times out, the assertions below fail.
            while (Mvx.Resolve<ISettingsManager>().BannerVersion != "2" && clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(20);
            }

            // Only ad_1.html is left in the banner folder, so the served pages replaced the
            // shipped set rather than being merged into it.
            Assert.Equal(new[] { "ad_1.html" }, Directory.GetFiles(Path.GetDirectoryName(new Uri(Page("ad_1.html")).LocalPath)).Select(Path.GetFileName));
            _device.Execute("tap buttonLoadFile");
            Banner().UpdateBanner(null);
            Assert.Contains("  BindableWebView webView url=" + Page("ad_1.html"), Lines(_device.Execute("tap webView")));
            Assert.Contains("phone: VIEW data=http://www.example.com/new", _phone.ToString());
        }

        private string Page(string name)
        {
            // Banner pages live under sdcard/TurboViewer/.WebBanner in the device folder. The file
            // URI has the same form as the web view's reported url.
            return new Uri(Path.Combine(_folder, "sdcard", "TurboViewer", ".WebBanner", name)).AbsoluteUri;
        }

        private static WebBannerViewModel Banner()
        {
            WebBannerViewModel banner = null;
            // Inside Phone.Run, finds the fragment tagged "WebBanner" on the top activity and
            // returns its view model. The casts throw if the top activity is not a fragment
            // activity or the fragment is missing.
            Phone.Run(() => banner = (WebBannerViewModel)((MvxFragment)((MvxFragmentActivity)Phone.TopActivity).SupportFragmentManager.FindFragmentByTag("WebBanner")).ViewModel);
            return banner;
        }

        private static FileManagerViewModel FileManagerViewModel()
        {
            // Valid only while the file manager is the top activity; otherwise the cast throws.
            return ((FileManager)Phone.TopActivity).FileManagerViewModel;
        }

        private static string[] Lines(string screen)
        {
            // The device separates screen lines with Environment.NewLine.
            return screen.Split(Environment.NewLine);
        }
    }
}
