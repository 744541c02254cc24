using System;
using System.IO;
using System.Linq;
using System.Threading;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Framework.Punchlist;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Drawing;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// A drawing opened on the phone's storage the way the app does it: the controller built as 006
    /// Setup builds it, started as the drawing view starts it, the file opened and its markup and
    /// punch list loaded as the document viewer does on FileLoadingComplete. The native core and
    /// LocalFileSystem are static, hence the collection.
    /// </summary>
    [Collection("LocalFileSystem")]
    public class DrawingCoreTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-core-" + Guid.NewGuid().ToString("N"));
        private readonly Device _device = new Device(TextWriter.Null);
        private DrawingController _controller;
        private int _loaded;
        private int _failed;

        public DrawingCoreTests()
        {
            // Setup copies Plan.dxf from the app's DocumentsDefault onto the phone's storage.
            _device.Start(_folder);
        }

        public void Dispose()
        {
            _controller?.Dispose();
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void OpensDrawingWithItsLayoutsLayersAndViews()
        {
            Open("Plan.dxf");

            Assert.True(_controller.IsFileLoaded);
            Assert.Equal(new[] { "Model", "Layout1" }, _controller.Layouts);
            Assert.Equal(new[] { "0", "Walls", "Furniture" }, _controller.Layers.Select(l => l.Name));
            Assert.All(_controller.Layers, l => Assert.True(l.Visible));
            Assert.Equal(new[] { "Entrance", "Overview" }, _controller.Views);
            Assert.Equal("Model", _controller.CurrentLayoutName);
            // A 3D model opens in perspective.
            Assert.True(_controller.IsCurrentSpace3D);
            Assert.True(_controller.IsPerspectiveRenderingEnabled);
        }

        [Fact]
        public void SelectsLayout()
        {
            Open("Plan.dxf");

            // The new layout gets its own markup scene; there is none stored to load (1).
            Assert.Equal(1, _controller.SelectLayout(1));
            Assert.Equal("Layout1", _controller.CurrentLayoutName);
            Assert.Equal(1, _controller.CurrentLayoutIndex);
            Assert.False(_controller.IsCurrentSpace3D);
        }

        [Fact]
        public void TurnsLayerOffAndOn()
        {
            Open("Plan.dxf");

            _controller.Layers[1].Visible = false;
            Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(NativeMethods.IsLayerVisible));
            _controller.Layers[1].Visible = true;
            Assert.True(NativeMethods.IsLayerVisible(1));
        }

        [Fact]
        public void SetsRenderMode()
        {
            Open("Plan.dxf");
            int vectorized = 0;
            _controller.FileBodyVectorizationComplete += (s, e) => vectorized++;

            // Shading first vectorises the bodies on a background thread, then applies the mode.
            _controller.RenderMode = RenderMode.Shaded;
            Assert.True(SpinWait.SpinUntil(() => _controller.RenderMode == RenderMode.Shaded && !_controller.IsRendering, 5000));
            Assert.Equal(GLRenderMode.Shaded, _controller.GlRenderMode);
            Assert.False(_controller.GlDrawFlags.HasFlag(GLDrawFlags.SectionGrid));

            _controller.RenderMode = RenderMode.ShadedWithEdges;
            Assert.Equal(RenderMode.ShadedWithEdges, _controller.RenderMode);
            Assert.True(_controller.GlDrawFlags.HasFlag(GLDrawFlags.SectionGrid));
            _controller.RenderMode = RenderMode.Wireframe;
            Assert.Equal(GLRenderMode.Wireframe, _controller.GlRenderMode);
            Assert.Equal(1, vectorized);
        }

        [Fact]
        public void SetsStandardView()
        {
            Open("Plan.dxf");

            // The view matrix is column-major: elements 8 and 9 carry the model's Z to the screen.
            _controller.SetStandardView(StandardView.Front);
            Assert.False(_controller.IsPerspectiveRenderingEnabled);
            Assert.NotEqual(0, _controller.GetViewMatrix()[9], 3);
            _controller.SetStandardView(StandardView.Top);
            Assert.Equal(new float[] { 0, 0 }, _controller.GetViewMatrix().Skip(8).Take(2));
        }

        [Fact]
        public void SavesMarkupAndLoadsItBack()
        {
            var file = Open("Plan.dxf");

            // A text note placed with the text tool, given its text and a photo, then saved.
            Place(CommandID.Text, 400, 300);
            Assert.Equal((int)ToolStatus.TsNeedText, _controller.GetToolStatus());
            Assert.True(_controller.SetEditableText("Check the door"));
            var photo = new CMarkupAttachedResource(CMarkupAttachedResourceType.Photo, "note", "door", ".jpg");
            Assert.True(_controller.MarkupController.EditableAddAttachedResource(photo));
            _controller.SelectedEntityFinishEditing(false);
            _controller.SaveScene();
            Assert.Equal("7.0", file.LoadMarkupVersion("Model"));

            Reopen("Plan.dxf");
            var entity = Assert.Single(_controller.GetMarkupScene().Entities);
            Assert.Equal(CommandID.Text, entity.Type);
            Assert.Equal("Check the door", entity.Text);
            Assert.Equal(photo.Path, Assert.Single(entity.AttachedResources).Path);
        }

        [Fact]
        public void SiteEditionSavesOnlyGeomarksUpToItsLimit()
        {
            AppEdition.ApplicationBaseEdition = AppEdition.ApplicationEdition = ApplicationEdition.Site;
            try
            {
                Open("Plan.dxf");
                Place(CommandID.Text, 400, 300);
                Place(CommandID.Hypermark, 200, 200);
                _controller.SaveScene();
                Reopen("Plan.dxf");
                Assert.Equal(CommandID.Hypermark, Assert.Single(_controller.GetMarkupScene().Entities).Type);

                // Six geomarks pass the limit of five: the scene turns read-only and is not saved.
                for (int i = 0; i < 5; i++)
                {
                    Place(CommandID.Hypermark, 100 + 20 * i, 100);
                }
                Assert.True(_controller.GetMarkupScene().ReadOnly);
                _controller.SaveScene();
                Reopen("Plan.dxf");
                Assert.Single(_controller.GetMarkupScene().Entities);
            }
            finally
            {
                AppEdition.ApplicationBaseEdition = AppEdition.ApplicationEdition = ApplicationEdition.Viewer;
            }
        }

        [Fact]
        public void SavesPunchlistKeysAndStatesBesideTheDrawing()
        {
            Open("Plan.dxf");
            Assert.Equal(27, _controller.PunchlistKeysController.Keys.Count);
            Assert.Equal(new[] { "Open", "In Review", "Postponed", "Done" }, _controller.PunchlistStatesController.States.Select(s => s.Name));

            _controller.PunchlistKeysController.Keys.Add(new PunchlistKey("Fire Safety", "FS"));
            _controller.PunchlistKeysController.Save();
            _controller.PunchlistStatesController.States.RemoveAt(2);
            _controller.PunchlistStatesController.Save();

            Reopen("Plan.dxf");
            Assert.Equal("FS", _controller.PunchlistKeysController.Keys.Last().ShortName);
            Assert.Equal(28, _controller.PunchlistKeysController.Keys.Count);
            Assert.Equal(new[] { "Open", "In Review", "Done" }, _controller.PunchlistStatesController.States.Select(s => s.Name));
        }

        [Fact]
        public void APunchlistDeadlineReadFromTheCoreIsSavedBackUnchangedInAnyTimeZone()
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var deadline = MarkUpController.ConvertFromUnixTimestamp(1767225600);
                Assert.Equal(1767225600, MarkUpController.ConvertToUnixTimestamp(deadline));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void ReportsDrawingThatDoesNotLoad()
        {
            Open("Plan.dxf");
            File.WriteAllText(Path.Combine(LocalFileSystem.CurrentFolder, "Broken.dxf"), "not a drawing");

            Open("Broken.dxf");
            Assert.Equal((1, 1), (_loaded, _failed));
            Assert.False(_controller.IsFileLoaded);
            Assert.Null(_controller.LoadedFile);
            Assert.Empty(_controller.Layers);
            Assert.Empty(_controller.Layouts);
        }

        private IFile Open(string name)
        {
            if (_controller == null)
            {
                _controller = ApplicationBase.InstanceResolver.Resolve<DrawingController>();
                _controller.SetViewSize(800, 600);
                _controller.IsOpenGlViewInitialized = true;
                _controller.FileLoadingComplete += (s, e) =>
                {
                    _loaded++;
                    _controller.LoadMarkupScene(false);
                    _controller.LoadPunchlistData();
                    _controller.UpdateEntityLabelTextures(false);
                };
                _controller.FileLoadingFailed += (s, e) => _failed++;
            }
            var file = new LocalFile(new LocalFileSystem(), new FileInfo(Path.Combine(LocalFileSystem.CurrentFolder, name)));
            Assert.True(_controller.LoadFile(file, null, null).Wait(5000));
            return file;
        }

        /// <summary>
        /// A markup object placed with a tool by a tap.
        /// </summary>
        private void Place(CommandID tool, float x, float y)
        {
            _controller.SetActiveTool((int)tool);
            var touch = new[] { new TouchLocation { CurrentXPosition = x, CurrentYPosition = y } };
            _controller.OnTouchInputStarted(touch);
            _controller.OnTouchInputEnded(touch);
        }

        /// <summary>
        /// The app started again: the controller is disposed (its markup saved) and a new one opens
        /// the drawing, in the edition that was in force.
        /// </summary>
        private void Reopen(string name)
        {
            var edition = (AppEdition.ApplicationBaseEdition, AppEdition.ApplicationEdition);
            _controller.Dispose();
            _controller = null;
            _device.Stop();
            _device.Start(_folder);
            (AppEdition.ApplicationBaseEdition, AppEdition.ApplicationEdition) = edition;
            Open(name);
        }
    }
}
