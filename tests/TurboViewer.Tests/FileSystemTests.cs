/*
 * Tests LocalFileSystem and the file-manager tasks, using a temporary folder as external storage.
 * The constructor points the static storage path at a fresh folder, initialises a file system and
 * keeps its root. AddFile writes test files and can also give them a preview in the cache folder
 * and a photo in the markup data folder, so tests can check that rename, copy, move and delete
 * carry or remove that side data. Step starts or resumes a FilesTaskBase and blocks until it
 * raises Completed, Suspended or ErrorOccurred. A test can then answer a suspension, such as a
 * name prompt or a conflict, with Resume and call Step again. Filtering, sorting, grouping and
 * ObservableCollection change events are tested on plain lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Collections;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// The file manager's work on the phone's storage, over a LocalFileSystem built as 006 Setup
    /// builds it in a temporary folder. LocalFileSystem's paths are static, so every test that
    /// builds one belongs to this collection.
    /// </summary>
    [Collection("LocalFileSystem")]
    public partial class FileSystemTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, removed in Dispose.
        /// </summary>
        private readonly string _device = Path.Combine(Path.GetTempPath(), "tv-files-" + Guid.NewGuid().ToString("N"));
        private readonly LocalFileSystem _fileSystem;
        private readonly IDirectory _root;

        public FileSystemTests()
        {
            // The path is static and must be set before the file system is built, because the file
            // system takes its root from it.
            LocalFileSystem.AbsolutePathExternalStorageDirectory = _device;
            _fileSystem = new LocalFileSystem();
            // After Initialize the root holds the hidden .Cache and .Markup folders, which the
            // listings below include.
            _fileSystem.Initialize();
            _root = _fileSystem.RootDirectory;
        }

        public void Dispose()
        {
            Directory.Delete(_device, true);
        }

        [Fact]
        public void ListsFolderAndSubfolders()
        {
            // The folder part of the path makes AddFile create Plans first.
            var drawing = AddFile("Plans/a.dwg", true);
            AddFile("b.dxf", false);

            Assert.True(_root.IsRoot);
            var items = _root.GetItems().ToList();
            // Ordinal order puts '.' before 'P' and 'P' before 'b'.
            Assert.Equal(new[] { ".Cache", ".Markup", "Plans", "b.dxf" }, items.Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
            // An item is hidden exactly when its name starts with a dot.
            Assert.All(items, i => Assert.Equal(i.Name.StartsWith("."), i.IsHidden));
            var plans = (IDirectory)items.Single(i => i.Name == "Plans");
            Assert.False(plans.IsRoot);
            // The side data AddFile wrote is kept outside the folder, so Plans lists only a.dwg.
            Assert.Equal(drawing.Path, Assert.IsAssignableFrom<IFile>(Assert.Single(plans.GetItems())).Path);
            Assert.Equal(plans.Path, drawing.Parent.Path);

            // 006 Setup puts a default drawing's preview where the viewer looks for it.
            var cacheFolder = LocalFileSystem.GetInstance().GetCacheFolderPath(drawing.Path);
            // The cache folder comes from the drawing's path, and the preview is named from
            // PrefixPreviewFile with ".png".
            Assert.Equal(drawing.PreviewImagePath, Path.Combine(cacheFolder, LocalFileSystemExtender.PrefixPreviewFile + ".png"));
            // A folder's path, given as a directory, has its cache folder where the folder's own is.
            Assert.Equal(_fileSystem.GetCacheFolderPath((LocalDirectory)plans) + Path.DirectorySeparatorChar,
                _fileSystem.GetCacheFolderPath(plans.Path + Path.DirectorySeparatorChar));

            // A listing taken again shows what changed on disk since.
            File.Delete(drawing.Path);
            AddFile("Plans/c.dwg", false);
            Assert.Equal("c.dwg", Assert.Single(plans.GetItems()).Name);
        }

        [Fact]
        public void CreatesFolderAndNamesIt()
        {
            var create = new CreateFolderTask(_root, "New Folder");
            // Creating a folder finishes without suspending.
            Assert.Equal("Completed", Step(create, create.Run));
            var rename = new RenameFilesTask(create.CreatedDirectory);
            // Renaming suspends to ask for a new name. CurrentItem is the item being asked about,
            // and Resume with a string supplies the name.
            Assert.Equal("Suspended", Step(rename, rename.Run));
            Assert.Equal("New Folder", rename.CurrentItem.Name);
            Assert.Equal("Completed", Step(rename, () => rename.Resume("Plans")));
            Assert.Equal(new[] { "Plans" }, _root.GetItems().Select(i => i.Name));

            var second = new CreateFolderTask(_root, "Plans");
            Step(second, second.Run);
            // A second "Plans" is created as "Plans (2)" instead of failing.
            Assert.Equal("Plans (2)", second.CreatedDirectory.Name);
        }

        [Fact]
        public void RenamesFileAndFolderWithTheirCacheAndMarkup()
        {
            var drawing = AddFile("Plans/a.dwg", true);
            // Captured before the rename, since this folder must be gone afterwards.
            var oldCacheFolder = drawing.CacheFolderPath;
            var rename = new RenameFilesTask(new[] { drawing });
            Step(rename, rename.Run);
            Assert.Equal("Completed", Step(rename, () => rename.Resume("b.dwg")));
            var renamed = _root.GetDirectory("Plans").GetFile("b.dwg");
            // The preview was moved into the cache folder for the new name.
            Assert.True(File.Exists(renamed.PreviewImagePath));
            Assert.False(Directory.Exists(oldCacheFolder));

            // Renaming a folder also moves the cache and markup of the files inside it.
            rename = new RenameFilesTask(new IFileSystemItem[] { _root.GetDirectory("Plans") });
            Step(rename, rename.Run);
            Assert.Equal("Completed", Step(rename, () => rename.Resume("Sheets")));
            var moved = _root.GetDirectory("Sheets").GetFile("b.dwg");
            Assert.True(File.Exists(moved.PreviewImagePath));
            Assert.True(File.Exists(Path.Combine(moved.MarkupDataPath, "photo.jpg")));
            // renamed's cache path belongs to the old folder name, so it no longer exists.
            Assert.False(Directory.Exists(renamed.CacheFolderPath));
        }

        [Fact]
        public void CopiesAndPastes()
        {
            AddFile("Plans/a.dwg", true);
            AddFile("Plans/Sub/c.dwg", false);
            var sheet = AddFile("b.dxf", false);
            var target = _root.CreateDirectory("Target");

            // The " - Copy" suffix is used only when a pasted name collides, as the second paste
            // shows.
            var copy = new CopyFilesTask(new IFileSystemItem[] { _root.GetDirectory("Plans"), sheet }, target, " - Copy");
            Assert.Equal("Completed", Step(copy, copy.Run));
            // Copying a folder brings its nested files and their side data.
            Assert.True(File.Exists(target.GetDirectory("Plans").GetFile("a.dwg").PreviewImagePath));
            Assert.NotNull(target.GetDirectory("Plans").GetDirectory("Sub").GetFile("c.dwg"));
            Assert.NotNull(target.GetFile("b.dxf"));
            // Copying leaves the source in place.
            Assert.NotNull(_root.GetDirectory("Plans").GetFile("a.dwg"));

            // A file or folder pasted where it already is gets a copy beside it.
            copy = new CopyFilesTask(new IFileSystemItem[] { sheet, _root.GetDirectory("Plans") }, _root, " - Copy");
            Step(copy, copy.Run);
            Assert.NotNull(_root.GetFile("b - Copy.dxf"));
            Assert.NotNull(_root.GetDirectory("Plans - Copy").GetDirectory("Sub").GetFile("c.dwg"));
            // The original Plans still holds exactly its two entries, so the copy was not nested
            // into it.
            Assert.Equal(new[] { "Sub", "a.dwg" }, _root.GetDirectory("Plans").GetItems().Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void CutsAndPastes()
        {
            var drawing = AddFile("Plans/a.dwg", true);
            var sheet = AddFile("b.dxf", false);
            var target = _root.CreateDirectory("Target");

            var move = new MoveFilesTask(new IFileSystemItem[] { _root.GetDirectory("Plans"), sheet }, target);
            Assert.Equal("Completed", Step(move, move.Run));
            // Moving removes both items from the root.
            Assert.Null(_root.GetDirectory("Plans"));
            Assert.Null(_root.GetFile("b.dxf"));
            var moved = target.GetDirectory("Plans").GetFile("a.dwg");
            Assert.True(File.Exists(moved.PreviewImagePath));
            Assert.True(File.Exists(Path.Combine(moved.MarkupDataPath, "photo.jpg")));
            // The side data folders at the old paths are gone after the move.
            Assert.False(Directory.Exists(drawing.CacheFolderPath));
            Assert.False(Directory.Exists(drawing.MarkupPath));

            // Cut and pasted into its own folder: reported, left in place.
            move = new MoveFilesTask(new[] { target.GetFile("b.dxf") }, target);
            // Moving a file into the folder it already sits in stops with an error instead of
            // completing.
            Assert.Equal("ErrorOccurred", Step(move, move.Run));
            Assert.Equal(FileManagerError.TheCutPasteSourceIsTheSameAsDestination, move.Error);
            Assert.NotNull(target.GetFile("b.dxf"));
        }

        [Fact]
        public void DeletesFilesAndFoldersWithTheirCacheAndMarkup()
        {
            var inFolder = AddFile("Plans/a.dwg", true);
            var sheet = AddFile("b.dxf", true);

            // One task deletes both a folder and a file.
            var delete = new DeleteFilesTask(new IFileSystemItem[] { _root.GetDirectory("Plans"), sheet });
            // A task over several items reports the multiple-item name.
            Assert.Equal("Delete Multiple Items", delete.GetTaskName());
            Assert.Equal("Completed", Step(delete, delete.Run));
            // Only the hidden folders remain.
            Assert.Equal(new[] { ".Cache", ".Markup" }, _root.GetItems().Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
            foreach (var file in new[] { inFolder, sheet })
            {
                // Side data goes for the file inside the deleted folder as well as for the file at
                // the root.
                Assert.False(Directory.Exists(file.CacheFolderPath));
                Assert.False(Directory.Exists(file.MarkupPath));
            }
        }

        [Fact]
        public void FiltersAndSortsTheList()
        {
            // These lengths make the Size sort and filter tell the files apart: 300, 10 and 100
            // bytes.
            AddFile("plan-big.dwg", false, 300);
            AddFile("plan-small.dwg", false, 10);
            AddFile("site.dxf", false, 100);
            var items = _root.GetItems().ToList();

            // Registered as 002's FileManagerViewModel registers them.
            var controller = new FSGViewController<IFileSystemItem>();
            // Each call maps a query name to a property name, so "Size" in a query refers to
            // Length.
            controller.RegisterPatterns("Name", "Name");
            controller.RegisterPatterns("Size", "Length");
            controller.RegisterPatterns("LastWrite", "LastWriteTime");
            controller.SetSortingQuery("Name", "Name", true, true);
            Assert.Equal(new[] { "plan-big.dwg", "plan-small.dwg", "site.dxf" }, controller.GetFilteredAndSortedCollection(items).Select(i => i.Name));

            controller.SetSortingQuery("Length", "Name", false);
            // SetFilterQuery returns true when it accepts the query. "Name:plan" keeps the two
            // names that contain "plan".
            Assert.True(controller.SetFilterQuery("Name:plan"));
            Assert.Equal(new[] { "plan-big.dwg", "plan-small.dwg" }, controller.GetFilteredAndSortedCollection(items).Select(i => i.Name));
            // "Size:100" compares against Length and keeps only the 100-byte site.dxf.
            Assert.True(controller.SetFilterQuery("Size:100"));
            Assert.Equal(new[] { "site.dxf" }, controller.GetFilteredAndSortedCollection(items).Select(i => i.Name));

            controller.SetGroupingQuery("Name");
            // With the current queries, grouping by Name gives one group for each of the three
            // distinct names.
            Assert.Equal(3, controller.GetGrouppedCollection(items).Count());

            // A list of plain names filters on the names themselves.
            var names = new FSGViewController<string>();
            names.RegisterPatterns("Name", "Name");
            // A query with no pattern prefix applies to the strings themselves.
            Assert.True(names.SetFilterQuery("plan"));
            Assert.Equal(new[] { "plan-big.dwg", "plan-small.dwg" }, names.GetFilteredAndSortedCollection(items.Select(i => i.Name)));
        }

        [Fact]
        public void ObservableCollectionReportsEachChange()
        {
            var collection = new ObservableCollection<string>();
            var changes = new List<string>();
            // Each event is written as action, new items with their index, then old items with
            // theirs. Missing item lists print empty, and missing indices print as -1.
            collection.ReadOnlyCollection.CollectionChanged += (s, e) => changes.Add(string.Format("{0} +{1}@{2} -{3}@{4}",
                e.Action, string.Join(",", e.NewItems), e.NewStartingIndex, string.Join(",", e.OldItems), e.OldStartingIndex));

            // AddRange raises a single Add for both items, with no index.
            collection.AddRange(new[] { "a", "b" });
            collection.Insert(0, "c");
            collection[1] = "d";
            // "x" is not in the collection, so the Remove event lists only "c" and gives no index.
            collection.Remove(new[] { "c", "x" });
            // Clear reports the remaining items as a Remove of "d,b", not as a Reset.
            collection.Clear();

            Assert.Equal(new[] { "Add +a,b@-1 -@-1", "Add +c@0 -@-1", "Replace +d@1 -a@1", "Remove +@-1 -c@-1", "Remove +@-1 -d,b@-1" }, changes);
        }

        [Fact]
        public void PasteConflictsResumeWithReplaceOrSkip()
        {
            var first = AddFile("a.dwg", false);
            var second = AddFile("b.dxf", false);
            var target = _root.CreateDirectory("Target");
            // The target already holds both names with content "old", so each copied file
            // conflicts.
            File.WriteAllText(Path.Combine(target.Path, "a.dwg"), "old");
            File.WriteAllText(Path.Combine(target.Path, "b.dxf"), "old");

            // Skip once, then replace for all that follow.
            var copy = new CopyFilesTask(new[] { first, second }, target, " - Copy");
            Assert.Equal("Suspended", Step(copy, copy.Run));
            // ConflictingItem is the file already in the target, not the source.
            Assert.Equal(Path.Combine(target.Path, "a.dwg"), copy.ConflictingItem.Path);
            // Resume(false, false) skips a.dwg only, so the task suspends again at b.dxf.
            // Resume(true, true) then replaces b.dxf and any later clash.
            Assert.Equal("Suspended", Step(copy, () => copy.Resume(false, false)));
            Assert.Equal("b.dxf", copy.ConflictingItem.Name);
            Assert.Equal("Completed", Step(copy, () => copy.Resume(true, true)));
            // a.dwg kept "old" because it was skipped, and b.dxf now holds the source's "data".
            Assert.Equal("old", File.ReadAllText(Path.Combine(target.Path, "a.dwg")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(target.Path, "b.dxf")));

            // A moved file that is skipped stays where it was.
            var move = new MoveFilesTask(new[] { first }, target);
            // first clashes with the target's a.dwg. Resume(true) answers with a skip, so the file
            // stays where it was.
            Assert.Equal("Suspended", Step(move, move.Run));
            Assert.Equal("Completed", Step(move, () => move.Resume(true)));
            Assert.True(first.Exists);
        }

        [Fact]
        public void FolderPastedIntoItselfOrItsSubfolderIsRefused()
        {
            AddFile("Plans/Sub/a.dwg", false);
            var plans = _root.GetDirectory("Plans");
            // Covers a paste into the folder itself, fetched again, and a paste into its
            // subfolder.
            foreach (var destination in new[] { _root.GetDirectory("Plans"), plans.GetDirectory("Sub") })
            {
                var copy = new CopyFilesTask(new[] { plans }, destination, " - Copy");
                Assert.Equal("ErrorOccurred", Step(copy, copy.Run));
                Assert.Equal(FileManagerError.DestinationFolderIsASubfolderOfTheSourceFolder, copy.Error);
                // Each task is cancelled after its error, before the next one is built.
                copy.Cancel();
                var move = new MoveFilesTask(new[] { plans }, destination);
                Assert.Equal("ErrorOccurred", Step(move, move.Run));
                move.Cancel();
            }

            // The folder tree is unchanged after all four refused pastes.
            Assert.Equal(new[] { "Sub" }, plans.GetItems().Select(i => i.Name));
            Assert.Equal(new[] { "a.dwg" }, plans.GetDirectory("Sub").GetItems().Select(i => i.Name));
        }

        [Fact]
        public void RenameAndSaveAsRefuseInvalidOrTakenNames()
        {
            var drawing = AddFile("a.dwg", false);
            AddFile("b.dwg", false);

            var rename = new RenameFilesTask(new[] { drawing });
            Step(rename, rename.Run);
            // A slash makes the name invalid. Resume(false) after the error returns the task to
            // asking for a name, so it suspends again.
            Assert.Equal("ErrorOccurred", Step(rename, () => rename.Resume("x/y.dwg")));
            Assert.Equal(FileManagerError.InvalidName, rename.Error);
            Assert.Equal("Suspended", Step(rename, () => rename.Resume(false)));
            // A name that is only an extension is also invalid.
            Assert.Equal("ErrorOccurred", Step(rename, () => rename.Resume(".dwg")));
            Assert.Equal(FileManagerError.InvalidName, rename.Error);
            Step(rename, () => rename.Resume(false));
            // A taken name reports DuplicateName and names the existing file. Resume(true) then
            // ends the task and leaves a.dwg in place.
            Assert.Equal("ErrorOccurred", Step(rename, () => rename.Resume("b.dwg")));
            Assert.Equal(FileManagerError.DuplicateName, rename.Error);
            Assert.Equal("b.dwg", rename.ConflictingItem.Name);
            Assert.Equal("Completed", Step(rename, () => rename.Resume(true)));
            Assert.True(drawing.Exists);

            // Save as takes only a free name, and changes nothing on disk.
            var saveAs = new SaveAsFilesTask(new List<IFileSystemItem> { drawing });
            Step(saveAs, saveAs.Run);
            // The file's own name counts as taken for Save As.
            Assert.Equal("ErrorOccurred", Step(saveAs, () => saveAs.Resume("a.dwg")));
            Assert.Equal(FileManagerError.DuplicateName, saveAs.Error);
            Step(saveAs, () => saveAs.Resume(false));
            Assert.Equal("Completed", Step(saveAs, () => saveAs.Resume("c.dwg")));
            // The task completed with "c.dwg", yet no such file was created.
            Assert.Equal(new[] { "a.dwg", "b.dwg" }, _root.GetItems().Select(i => i.Name).OrderBy(n => n));
        }

        /// <summary>
        /// Writes a file under the root; with side data, it also gets a preview in its cache folder
        /// and a photo in its markup data folder.
        /// </summary>
        private IFile AddFile(string relativePath, bool withSideData, int length = 4)
        {
            var path = Path.Combine(_root.Path, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The default length writes "data", the content the paste-conflict test expects. Any
            // other length writes that many 'x' characters.
            File.WriteAllText(path, length == 4 ? "data" : new string('x', length));
            // The file's cache and markup paths come from this LocalFile, so the side data lands
            // where the tasks look for it.
            var file = new LocalFile(_fileSystem, new FileInfo(path));
            if (withSideData)
            {
                Directory.CreateDirectory(file.CacheFolderPath);
                File.WriteAllText(file.PreviewImagePath, "png");
                Directory.CreateDirectory(file.MarkupDataPath);
                File.WriteAllText(Path.Combine(file.MarkupDataPath, "photo.jpg"), "jpg");
            }

            return file;
        }

        /// <summary>
        /// Does what starts or resumes the task and waits until it completes, suspends or stops on
        /// an error; returns which of the three it was.
        /// </summary>
        private static string Step(FilesTaskBase task, Action action)
        {
            // result is set on whichever thread raises the event, and it is read only after Wait
            // returns.
            string result = null;
            using (var stopped = new ManualResetEventSlim())
            {
                EventHandler completed = (s, e) => { result = "Completed"; stopped.Set(); };
                EventHandler suspended = (s, e) => { result = "Suspended"; stopped.Set(); };
                EventHandler failed = (s, e) => { result = "ErrorOccurred"; stopped.Set(); };
                // The handlers are attached before the action runs, so an event raised during
                // action is not missed.
                task.Completed += completed;
                task.Suspended += suspended;
                task.ErrorOccurred += failed;
                action();
                Assert.True(stopped.Wait(5000), "the task did not stop");
                // The handlers are detached so a later Step on the same task does not also run
                // these, whose event object is disposed by then.
                task.Completed -= completed;
                task.Suspended -= suspended;
                task.ErrorOccurred -= failed;
            }

            return result;
        }
    }
}
