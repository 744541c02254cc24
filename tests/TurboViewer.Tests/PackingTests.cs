/*
 * Round-trips a .tap package through Packing in a temporary folder that is set as
 * LocalFileSystem's external storage root. The test writes a drawing, its markup XML and two
 * markup-data files, then packs the drawing with only one data file listed. It copies the package
 * elsewhere, reads the drawing's name back from it and unpacks it under a new drawing name,
 * checking that the listed resource arrives and the unlisted one does not. A second package is
 * then rebuilt entry by entry with an extra folder entry, to check that unpacking makes such
 * entries as folders. The storage path is static, so the class sits in the LocalFileSystem
 * collection, whose tests xUnit runs one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// A .tap package (a drawing with its markup) made and opened the way 002's export and
    /// document viewer do it, on the phone's storage in a temporary folder.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class PackingTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "tv-tap-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The delete is recursive, so both packages, the copy and every unpacked folder go
            // with it.
            Directory.Delete(_device, true);
        }

        [Fact]
        public void TapRoundTripCarriesTheDrawingAndTheMarkupItUses()
        {
            // This is a static setting, so it also holds for LocalFileSystem instances made later.
            // It is set first so the root path used below lies inside this test's folder.
            LocalFileSystem.AbsolutePathExternalStorageDirectory = _device;
            var fileSystem = new LocalFileSystem();
            fileSystem.Initialize();
            // The returned file is kept for its MarkupPath and MarkupDataPath, which the later
            // writes and the packing build on.
            var drawing = Write(Path.Combine(fileSystem.GetRootPath(), "plan.dwg"), "drawing", fileSystem);
            Write(Path.Combine(drawing.MarkupPath, "User", "markup.xml"), "<Scene/>", fileSystem);
            var photo = Write(Path.Combine(drawing.MarkupDataPath, "photo.jpg"), "photo", fileSystem).Path;
            // This file is written but left out of the resource list; its absence after unpacking
            // shows that the list filters the markup data.
            Write(Path.Combine(drawing.MarkupDataPath, "unused.jpg"), "unused", fileSystem);

            // As ExportActionHandler packs it: the drawing, its markup folder, and of the markup
            // data only the resources the markup uses.
            var tap = drawing.MarkupPath + ".tap";
            // The fourth argument is an empty array. The last two arguments are the markup data
            // folder and the subset of its files to include.
            Packing.PackDirectory(tap, new[] { drawing.Path }, new[] { drawing.MarkupPath }, new string[0], drawing.MarkupDataPath, new List<string> { photo });

            // As DocumentViewerViewModel opens a received package, here in another folder.
            var received = Path.Combine(fileSystem.GetRootPath(), "Received", "plan.tap");
            Directory.CreateDirectory(Path.GetDirectoryName(received));
            File.Copy(tap, received);
            // The drawing's name is read from inside the package, because the received copy was
            // renamed to plan.tap.
            var drawingFile = Packing.GetSourceFileName(received);
            Assert.Equal("plan.dwg", drawingFile);
            // This unpacks just the drawing, renamed from plan.dwg to copy.dwg, beside the
            // package.
            Packing.UnpackSourceFile(received, Path.GetDirectoryName(received), drawingFile, "copy.dwg", false);
            // The file is built after copy.dwg exists, so its MarkupPath and MarkupDataPath follow
            // the new name. The markup is then unpacked into the parent of that MarkupPath with
            // the same rename.
            IFile copy = new LocalFile(fileSystem, new FileInfo(Path.Combine(Path.GetDirectoryName(received), "copy.dwg")));
            Packing.UnpackDirectory(received, Path.GetDirectoryName(copy.MarkupPath), drawingFile, "copy.dwg", true);

            Assert.Equal("drawing", File.ReadAllText(copy.Path));
            Assert.Equal("<Scene/>", File.ReadAllText(Path.Combine(copy.MarkupPath, "User", "markup.xml")));
            Assert.Equal("photo", File.ReadAllText(Path.Combine(copy.MarkupDataPath, "photo.jpg")));
            // unused.jpg was written into the markup data folder but never listed, so it must not
            // come out.
            Assert.False(File.Exists(Path.Combine(copy.MarkupDataPath, "unused.jpg")));

            // Zip tools write a folder's own entry too; it is made, not written as a file.
            var zipped = Path.Combine(fileSystem.GetRootPath(), "Zipped", "plan.tap");
            Directory.CreateDirectory(Path.GetDirectoryName(zipped));
            using (var source = new ZipFile(tap))
            using (var target = new ZipOutputStream(File.Create(zipped)))
            {
                foreach (ZipEntry entry in source)
                {
                    // For an entry named "X/User/markup.xml", user is the index of "/User/". The
                    // substring below then gives "X/User/", which is written before the file entry
                    // itself.
                    var user = entry.Name.IndexOf("/User/");
                    if (user >= 0)
                    {
                        // The trailing slash makes SharpZipLib treat this entry as a directory.
                        target.PutNextEntry(new ZipEntry(entry.Name.Substring(0, user + "/User/".Length)));
                    }
                    target.PutNextEntry(new ZipEntry(entry.Name));
                    source.GetInputStream(entry).CopyTo(target);
                }
            }
            // No rename is asked for here, because drawingFile is passed as both names. Had the
            // "User/" entry been written as a file, markup.xml could not be created under it.
            // Single also requires exactly one markup.xml under the Zipped folder.
            Packing.UnpackDirectory(zipped, Path.GetDirectoryName(zipped), drawingFile, drawingFile, true);
            Assert.Equal("<Scene/>", File.ReadAllText(Directory.GetFiles(Path.GetDirectoryName(zipped), "markup.xml", SearchOption.AllDirectories).Single()));
        }

        /// <summary>
        /// Creates the parent folders, writes the text, and wraps the file as a LocalFile so
        /// callers can use its Path and markup paths.
        /// </summary>
        private static IFile Write(string path, string text, LocalFileSystem fileSystem)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return new LocalFile(fileSystem, new FileInfo(path));
        }
    }
}
