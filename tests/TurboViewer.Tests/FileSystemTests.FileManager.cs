/*
 * Checks that FileManager lists only folders and the file types the current edition supports, and
 * that a cut followed by a paste moves the file. The test sets the static edition, builds a
 * FileManager over the test file system at its root, and refreshes it. It then switches the
 * edition and, in another folder, runs the paste task to completion.
 */
using System;
using System.IO;
using System.Linq;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// Joins the build with FileManager.cs, which needs CloudFileSystemBase (SharpBox).
    /// </summary>
    public partial class FileSystemTests
    {
        [Fact]
        public void FileManagerListsWhatTheEditionOpensAndPastesItsClipboard()
        {
            AddFile("a.dwg", false);
            AddFile("model.3ds", false);
            AddFile("notes.txt", false);
            AddFile("Plans/b.dxf", true);
            // The edition is static, so it is saved here and restored in finally for the tests
            // that follow.
            var edition = AppEdition.ApplicationEdition;
            try
            {
                // As 006 Setup builds it.
                AppEdition.ApplicationEdition = ApplicationEdition.Viewer;
                var fileManager = new FileManager(AppEdition.GetSupportedExtensions, " - Copy", new IFileSystem[] { _fileSystem }, false) { CurrentDirectory = _fileSystem.RootDirectory };
                Assert.Same(_fileSystem, Assert.Single(fileManager.FileSystems));
                Assert.True(fileManager.Refresh());
                // Under Viewer the list holds Plans and a.dwg, but not model.3ds or notes.txt.
                Assert.Equal(new[] { "Plans", "a.dwg" }, fileManager.CurrentFolderItems.Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));

                AppEdition.ApplicationEdition = ApplicationEdition.ViewerPro;
                // After changing the edition, the test reassigns the extension source and
                // refreshes before checking for model.3ds.
                fileManager.SupportedFileTypes = AppEdition.GetSupportedExtensions;
                fileManager.Refresh();
                Assert.Contains("model.3ds", fileManager.CurrentFolderItems.Select(i => i.Name));

                fileManager.Cut(fileManager.CurrentFolderItems.Where(i => i.Name == "a.dwg"));
                fileManager.CurrentDirectory = _root.GetDirectory("Plans");
                // Pasting items that were cut returns a MoveFilesTask. Step runs it until it
                // reports "Completed", and afterwards a.dwg is in Plans and gone from the root.
                var paste = fileManager.PasteClipboardItems();
                Assert.IsType<MoveFilesTask>(paste);
                Assert.Equal("Completed", Step(paste, paste.Run));
                fileManager.Refresh();
                Assert.Equal(new[] { "a.dwg", "b.dxf" }, fileManager.CurrentFolderItems.Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
                Assert.False(File.Exists(Path.Combine(_root.Path, "a.dwg")));
            }
            finally
            {
                AppEdition.ApplicationEdition = edition;
            }
        }
    }
}
