/*
 * Exercises a Dropbox file system end to end against folders on the local disk. The constructor
 * points the external storage root and the cloud storage root into a fresh temporary device
 * folder. It seeds the remote Dropbox folder with a.dwg and Plans/b.dxf, and writes c.dwg into the
 * local file system's root to serve as the upload source. Tests build fresh DropboxFileSystem
 * instances with NewDropbox, sign in through SignIn's two-step URL check, and wait on transfers
 * with Finish, which turns the Completed or Failed event into a string. Dispose removes the whole
 * device folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AppLimit.CloudComputing.SharpBox;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// A Dropbox file system built as 006 Setup builds it, over a temporary device folder whose
    /// cloud/Dropbox folder serves as the provider's storage.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives every test instance its own device folder, so files left by one
        /// test never appear in another's listings.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "tv-cloud-" + Guid.NewGuid().ToString("N"));
        private readonly string _remote;
        private readonly string _source;
        private readonly LocalFileSystem _localFileSystem;

        public CloudTests()
        {
            // Both roots are static settings and are set before any file system is built, so every
            // instance created afterwards works inside this device folder.
            LocalFileSystem.AbsolutePathExternalStorageDirectory = Path.Combine(_device, "sdcard");
            CloudStorage.RootFolder = Path.Combine(_device, "cloud");
            // The provider treats this folder as the server's storage, so the asserts read, write
            // and delete files here to see what the server holds.
            _remote = Path.Combine(CloudStorage.RootFolder, "Dropbox");
            Directory.CreateDirectory(Path.Combine(_remote, "Plans"));
            File.WriteAllText(Path.Combine(_remote, "a.dwg"), "drawing a");
            File.WriteAllText(Path.Combine(_remote, "Plans", "b.dxf"), "drawing b");
            _localFileSystem = new LocalFileSystem();
            _localFileSystem.Initialize();
            // The source sits in the local root, outside _remote, so c.dwg can appear on the
            // server only through the upload.
            _source = Path.Combine(_localFileSystem.GetRootPath(), "c.dwg");
            File.WriteAllText(_source, "drawing c");
        }

        public void Dispose()
        {
            // The recursive delete removes sdcard, cloud and the saved token together.
            Directory.Delete(_device, true);
        }

        [Fact]
        public void DropboxSignsInListsUploadsDownloadsKeepsItsListingAndSignsOut()
        {
            var dropbox = NewDropbox();
            Assert.False(dropbox.IsConnected);
            SignIn(dropbox);
            Assert.True(dropbox.IsConnected);
            // The saved token's file is closed once written.
            var token = Directory.GetFiles(_device, "access.token", SearchOption.AllDirectories).Single();
            // Opening with FileShare.None throws while any other handle to the token file is open,
            // so this passes only if sign-in released it.
            new FileStream(token, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

            var root = (CloudDirectory)dropbox.RootDirectory;
            // Names sorts ordinally, so the upper-case "Plans" comes before "a.dwg".
            Assert.Equal(new[] { "Plans", "a.dwg" }, Names(root));
            // Listing downloads nothing: each item stays Missing until Download is called on it.
            Assert.All(root.GetItems(), i => Assert.Equal(CloudFileState.Missing, ((ICloudFileSystemItem)i).State));

            // With a null name the file keeps the source's own name, c.dwg, as the next assert
            // checks.
            var upload = root.Upload(_source, null, false);
            Assert.Equal("Completed", Finish(upload));
            Assert.Equal("drawing c", File.ReadAllText(Path.Combine(_remote, "c.dwg")));
            Assert.Equal("Dropbox", upload.CloudType);
            // The expected link is the file URI of the remote copy, built with Uri.AbsoluteUri so
            // the strings match exactly.
            Assert.Equal(new Uri(Path.Combine(_remote, "c.dwg")).AbsoluteUri, upload.GetShareLink());

            var uploaded = (CloudFile)root.GetFile("c.dwg");
            // The upload puts c.dwg in the listing but not in the local cache, so it also reads
            // Missing.
            Assert.Equal(CloudFileState.Missing, uploaded.State);
            uploaded.Download();
            // The download runs in the background; the test spins until the state leaves
            // Downloading or ten seconds pass, then checks that it ended at UpToDate.
            Assert.True(SpinWait.SpinUntil(() => uploaded.State != CloudFileState.Downloading, 10000));
            Assert.Equal(CloudFileState.UpToDate, uploaded.State);
            Assert.Equal("drawing c", File.ReadAllText(uploaded.Path));
            // The listing saved here already includes the uploaded c.dwg, which is why the next
            // instance shows three names.
            dropbox.SaveState();

            // A new instance is signed in by the saved token and lists from the saved listing
            // without asking the server (a file removed there since still shows), and a folder
            // listed for the first time is added to it.
            File.Delete(Path.Combine(_remote, "a.dwg"));
            var again = NewDropbox();
            Assert.True(again.IsConnected);
            Assert.Equal(new[] { "Plans", "a.dwg", "c.dwg" }, Names(again.RootDirectory));
            Assert.Equal(new[] { "b.dxf" }, Names(again.RootDirectory.GetDirectory("Plans")));

            // After Disconnect a newly built instance no longer finds a token, starts signed out
            // and lists nothing.
            again.Disconnect();
            Assert.False(again.IsConnected);
            var signedOut = NewDropbox();
            Assert.False(signedOut.IsConnected);
            Assert.Empty(signedOut.RootDirectory.GetItems());
        }

        [Fact]
        public void UploadsOntoAnExistingNameOrIntoAMissingFolderFail()
        {
            var dropbox = NewDropbox();
            SignIn(dropbox);
            var plans = (CloudDirectory)dropbox.RootDirectory.GetDirectory("Plans");
            Assert.Equal(new[] { "b.dxf" }, Names(plans));

            // "B.dxf" differs from the existing b.dxf only in case. The upload still fails,
            // FileExists reports the clash, and b.dxf keeps its content.
            var existing = plans.Upload(_source, "B.dxf", false);
            Assert.Equal("Failed", Finish(existing));
            Assert.True(existing.FileExists);
            Assert.Equal("drawing b", File.ReadAllText(Path.Combine(_remote, "Plans", "b.dxf")));

            // The failure makes the folder's listing stale, so the next one asks the server.
            Directory.Delete(Path.Combine(_remote, "Plans"), true);
            // plans was fetched before its folder was deleted on the server. FileExists false
            // separates this failure from a name clash.
            var missing = plans.Upload(_source, null, true);
            Assert.Equal("Failed", Finish(missing));
            Assert.False(missing.FileExists);
            Assert.False(Directory.Exists(Path.Combine(_remote, "Plans")));
            // This listing goes to the server and throws instead of returning an empty list.
            Assert.Throws<DirectoryNotFoundException>(() => plans.GetItems());

            // A folder held only on the phone is not on the server either; nothing lands in its parent.
            var root = dropbox.RootDirectory;
            // The folder is created under the local mirror's path, not under _remote.
            Directory.CreateDirectory(Path.Combine(root.Path, "Drafts"));
            var local = ((CloudDirectory)root.GetDirectory("Drafts")).Upload(_source, null, true);
            Assert.Equal("Failed", Finish(local));
            // The failed upload does not fall back to the server's root folder.
            Assert.False(File.Exists(Path.Combine(_remote, "c.dwg")));
        }

        private DropboxFileSystem NewDropbox()
        {
            // Every instance gets the same arguments, so a later one sees the token and listing an
            // earlier one left.
            var dropbox = new DropboxFileSystem("key", "secret", _localFileSystem, ".CloudStorages");
            dropbox.Initialize();
            return dropbox;
        }

        /// <summary>
        /// As 002 DropBoxSettingsViewModel drives it: the web view loads the sign-in page, which the
        /// stand-in's page follows straight to its callback (redirect_uri).
        /// </summary>
        private static void SignIn(DropboxFileSystem dropbox)
        {
            var page = dropbox.GetAuthenticationUrl();
            bool denied;
            // The sign-in page itself is not the callback, so authentication is not yet complete
            // there.
            Assert.False(dropbox.IsAuthenticationComplete(page, out denied));
            // Splits the query on '&' and '=' to find redirect_uri. Single fails the test if that
            // parameter is absent or appears twice.
            var callback = new Uri(page).Query.TrimStart('?').Split('&')
                .Select(p => p.Split('='))
                .Single(p => p[0] == "redirect_uri")[1];
            // The value is percent-encoded in the query, so it is unescaped before being passed
            // back as the URL the web view reached.
            Assert.True(dropbox.IsAuthenticationComplete(Uri.UnescapeDataString(callback), out denied));
            Assert.False(denied);
            dropbox.CompleteAuthentication();
        }

        private static IEnumerable<string> Names(IDirectory directory)
        {
            // Ordinal order keeps the expected arrays fixed: upper-case names sort before
            // lower-case ones.
            return directory.GetItems().Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal);
        }

        private static string Finish(ICloudFileTransferProcess process)
        {
            // TrySetResult keeps whichever event fires first. The wait gives up after ten seconds
            // with a message instead of hanging the run.
            var result = new TaskCompletionSource<string>();
            process.Completed += (s, e) => result.TrySetResult("Completed");
            process.Failed += (s, e) => result.TrySetResult("Failed");
            Assert.True(result.Task.Wait(10000), "the transfer did not finish");
            return result.Task.Result;
        }
    }
}
