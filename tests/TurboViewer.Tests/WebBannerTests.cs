/*
 * Runs WebBannerHelper.Update against a banner server started in-process, which serves version "2"
 * of a banner, while the phone already holds version "1". Each test gets its own temporary device
 * folder and redirects the static storage root and server URL there, restoring the URL on dispose.
 */
using System;
using System.IO;
using BannerServer;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// WebBannerHelper.Update asking the banner server stand-in, started in-process on 127.0.0.1,
    /// with the phone's storage in a temporary folder.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class WebBannerTests : IDisposable
    {
        /// <summary>
        /// The random suffix gives each test instance its own folder, so runs never share files.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "tv-banner-" + Guid.NewGuid().ToString("N"));
        private readonly BannerHttpServer _server = new BannerHttpServer();
        private readonly string _bannerFolder;
        /// <summary>
        /// Captured before the constructor overrides the static URL, so Dispose can put it back.
        /// </summary>
        private readonly string _serverUrl = WebBannerHelper.ServerUrl;

        public WebBannerTests()
        {
            // Set first, so the banner folder path computed next lies under the temporary device.
            LocalFileSystem.AbsolutePathExternalStorageDirectory = Path.Combine(_device, "sdcard");
            _bannerFolder = new LocalFileSystem().GetWebBannerFolderPath();
            var served = Path.Combine(_device, "banner", "Test");
            Directory.CreateDirectory(Path.Combine(served, "DocumentsWebBanner"));
            File.WriteAllText(Path.Combine(served, "version.txt"), "2");
            File.WriteAllText(Path.Combine(served, "DocumentsWebBanner", "ad_1.html"), "<p>new</p>");
            Directory.CreateDirectory(_bannerFolder);
            // The "old" content lets the assertions tell a replaced banner from an untouched one.
            File.WriteAllText(Path.Combine(_bannerFolder, "ad_1.html"), "<p>old</p>");
            // The server is started with port 0, and its actual address is read back from BaseUrl.
            _server.Start(Path.Combine(_device, "banner"), 0);
            WebBannerHelper.ServerUrl = _server.BaseUrl;
        }

        public void Dispose()
        {
            WebBannerHelper.ServerUrl = _serverUrl;
            _server.Stop();
            Directory.Delete(_device, true);
        }

        [Fact]
        public void UpdateReplacesTheBannerWithTheServersNewerOne()
        {
            Assert.Equal("2", WebBannerHelper.Update("1"));
            Assert.Equal("<p>new</p>", File.ReadAllText(Path.Combine(_bannerFolder, "ad_1.html")));
            // Update's staging folder beside the banner folder must be gone after a successful
            // update.
            Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(_bannerFolder), ".WebBannerTemp")));
        }

        [Fact]
        public void AnUnreachableServerLeavesTheVersionAndBannerAsTheyWere()
        {
            // Stopping the server first makes it unreachable, so Update must return the given
            // version "1".
            _server.Stop();
            Assert.Equal("1", WebBannerHelper.Update("1"));
            Assert.Equal("<p>old</p>", File.ReadAllText(Path.Combine(_bannerFolder, "ad_1.html")));
        }
    }
}
