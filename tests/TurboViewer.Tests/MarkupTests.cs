using System;
using System.IO;
using System.Linq;
using DeviceProgram;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Drawing;
using Velrilin.Design.TurboViewer.Framework;
using Xunit;

namespace TurboViewer.Tests
{
    /// <summary>
    /// Markup on the sample Plan.dxf through stubs/Device: the markup toolbar (button14), a tool,
    /// a touch on the DrawingView, the toolbar's Undo, Redo, Save, Properties and Delete (button15
    /// to button19), the properties popover's Line, Fill and Text pages; checked against the markup
    /// scene the core stand-in then holds. A touch at (20, 137) on the colour picker is palette
    /// colour 10 (red).
    /// </summary>
    [Collection("LocalFileSystem")]
    public class MarkupTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tv-markup-" + Guid.NewGuid().ToString("N"));
        private readonly Device _device = new Device(TextWriter.Null);

        public MarkupTests()
        {
            Open();
        }

        private static DrawingController Controller => ApplicationBase.InstanceResolver.Resolve<DrawingController>();

        public void Dispose()
        {
            _device.Stop();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void LineDrawnAndRecolouredIsSavedWithTheDrawingAndHasItsColourAfterReopening()
        {
            Assert.Contains("  LinearLayout linearLayout6", Lines(_device.Execute("tap button14")));
            Assert.Contains("  LinearLayout linearLayout6 gone", Lines(_device.Execute("tap AddLine")));
            _device.Execute("touch DrawingView 100 200");
            Assert.Equal(CommandID.Line, Assert.Single(Entities()).Type);

            Assert.Contains("  ColorPicker colorPicker1 color=1", Lines(_device.Execute("tap button18")));
            Assert.Contains("  ColorPicker colorPicker1 color=10", Lines(_device.Execute("touch colorPicker1 20 137")));
            _device.Execute("back");
            _device.Execute("tap button17");

            // The app started again: the line comes from the saved markup.
            Open();
            var line = Assert.Single(Entities());
            Assert.Equal((10, 255, 0, 0), (line.Properties.LineColorIndex, line.Properties.LineColorR, line.Properties.LineColorG, line.Properties.LineColorB));
            _device.Execute("touch DrawingView 100 200");
            Assert.Contains("  ColorPicker colorPicker1 color=10", Lines(_device.Execute("tap button18")));
        }

        [Fact]
        public void UndoAndRedoTakeBackAndBringBackTheColourAndTheLine()
        {
            _device.Execute("tap button14");
            _device.Execute("tap AddLine");
            _device.Execute("touch DrawingView 100 200");
            _device.Execute("tap button18");
            _device.Execute("touch colorPicker1 20 137");
            _device.Execute("back");

            _device.Execute("tap button15");
            Assert.Equal(1, Assert.Single(Entities()).Properties.LineColorIndex);
            _device.Execute("tap button15");
            Assert.Empty(Entities());
            _device.Execute("tap button16");
            Assert.Equal(1, Assert.Single(Entities()).Properties.LineColorIndex);
            _device.Execute("tap button16");
            Assert.Equal(10, Assert.Single(Entities()).Properties.LineColorIndex);
        }

        [Fact]
        public void DeleteAsksFirstWhenTheDeleteWarningIsOn()
        {
            _device.Execute("tap button8");
            _device.Execute("item indicator 1");
            _device.Execute("tap toggleButton4");
            _device.Execute("back");
            _device.Execute("tap button14");
            _device.Execute("tap AddCircle");
            _device.Execute("touch DrawingView 100 200");

            Assert.Contains("dialog \"Delete Geometry\" \"Are you sure you want to delete?\" [Yes] [No]", Lines(_device.Execute("tap button19")));
            _device.Execute("dialog No");
            Assert.Equal(CommandID.Circle, Assert.Single(Entities()).Type);
            _device.Execute("tap button19");
            _device.Execute("dialog Yes");
            Assert.Empty(Entities());
        }

        [Fact]
        public void ToolsTextPromptSelectionAndTheStoredLineStyle()
        {
            // A text asks for its text; a leader after it is drawn at the first press.
            _device.Execute("tap button14");
            _device.Execute("tap AddText");
            Assert.Contains("  EditText EditText \"Text\"", Lines(_device.Execute("touch DrawingView 100 200")));
            _device.Execute("type EditText Check the door");
            _device.Execute("dialog OK");
            _device.Execute("tap button14");
            _device.Execute("tap AddLeader");
            _device.Execute("touch DrawingView 300 500");
            _device.Execute("dialog OK");
            Assert.Equal(new[] { CommandID.Text, CommandID.Leader }, Entities().Select(entity => entity.Type));
            Assert.Equal("Check the door", Entities()[0].Text);

            // A touch away from the markup drops the selection, a touch on the text selects it.
            _device.Execute("touch DrawingView 450 50");
            Assert.Equal(-1, NativeMethods.SelectedEntityType());
            _device.Execute("touch DrawingView 100 200");
            Assert.Equal((int)CommandID.Text, NativeMethods.SelectedEntityType());

            // Cloud stays on, for cloud after cloud, also when picked again after another tool.
            _device.Execute("tap button14");
            _device.Execute("tap AddCloud");
            _device.Execute("tap button14");
            _device.Execute("tap AddLine");
            _device.Execute("touch DrawingView 100 500");
            _device.Execute("tap button14");
            _device.Execute("tap AddCloud");
            _device.Execute("touch DrawingView 200 700");
            _device.Execute("touch DrawingView 400 700");
            Assert.Equal(new[] { CommandID.Line, CommandID.Cloud, CommandID.Cloud }, Entities().Skip(2).Select(entity => entity.Type));
            _device.Execute("tap button14");
            _device.Execute("tap AddCloud");

            // Line style 3 (the third offered) is marked when the last cloud's properties open again.
            _device.Execute("tap button18");
            _device.Execute("item mvx_MvxListView5 2");
            _device.Execute("back");
            var screen = Lines(_device.Execute("tap button18"));
            var styles = Array.IndexOf(screen, "  MvxListView mvx_MvxListView5");
            Assert.Equal("    [2] image=res:@drawable/line_3 | selected", screen[styles + 3]);
            Assert.Equal(3, Entities().Last().Properties.LineStyleIndex);
        }

        [Fact]
        public void AStyleNoListOffersLeavesThatListUnmarkedAndAClickMarksOnlyItsOwnList()
        {
            _device.Execute("tap button14");
            _device.Execute("tap AddLine");
            _device.Execute("touch DrawingView 100 200");
            _device.Execute("tap button14");
            _device.Execute("tap AddLine");
            _device.Execute("touch DrawingView 300 600");
            _device.Execute("tap button17");
            // The second line's saved markup has no left arrow and no line style (-1).
            var markup = Directory.GetFiles(_folder, "Model.xml", SearchOption.AllDirectories).Single();
            var xml = File.ReadAllText(markup);
            var second = xml.LastIndexOf("<CMarkupEntity>", StringComparison.Ordinal);
            File.WriteAllText(markup, xml.Substring(0, second) + xml.Substring(second)
                .Replace("<LeftArrowIndex>1<", "<LeftArrowIndex>-1<").Replace("<LineStyleIndex>0<", "<LineStyleIndex>-1<"));
            Open();

            // With the properties open on the first line, the second is touched, then line style 1.
            _device.Execute("touch DrawingView 100 200");
            _device.Execute("tap button18");
            var screen = Lines(_device.Execute("touch DrawingView 300 600"));
            Assert.Equal(new[] { "    [1] image=res:@drawable/arrow_1_right | selected" }, screen.Where(line => line.EndsWith("| selected")));
            screen = Lines(_device.Execute("item mvx_MvxListView5 1"));
            Assert.Equal(new[] { "    [1] image=res:@drawable/arrow_1_right | selected", "    [1] image=res:@drawable/line_1 | selected" },
                screen.Where(line => line.EndsWith("| selected")));
            Assert.Equal((-1, 1, 1), (Entities()[1].Properties.LeftArrowIndex, Entities()[1].Properties.RightArrowIndex, Entities()[1].Properties.LineStyleIndex));
        }

        /// <summary>The app started (again) and Plan.dxf opened from the file manager.</summary>
        private void Open()
        {
            _device.Start(_folder);
            _device.Execute("tap buttonLoadFile");
            _device.Execute("tap button2");
            _device.Execute("item mvx_MvxGridView1 0");
            Assert.Equal("activity DocumentViewer", Lines(_device.Execute("tap buttonLoadFile"))[0]);
        }

        private static CMarkupEntity[] Entities()
        {
            return Controller.GetMarkupScene().Entities.ToArray();
        }

        private static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }
    }
}
