/*
 * Declares the controller behind the drawing view: loading and unloading a file, with each phase
 * reported through started, complete, failed and aborted events. It also covers render and font
 * settings, views, layouts and layers, markup tools with undo and redo, touch input and selection.
 * Progress is read through GetProgress as a value plus a state. Alongside it sit the enums it
 * uses, among them GLDrawFlags, a bit set split into nibble-sized fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Navigation;

namespace Velrilin.Design.TurboViewer.Framework
{
    public interface IDrawingController
    {
        /// <summary>
        /// Vectorization of the file body and file loading each report four outcomes through
        /// separate events: started, complete, failed and aborted.
        /// </summary>
        event EventHandler FileBodyVectorizationComplete;
        event EventHandler FileBodyVectorizationStarted;
        event EventHandler FileBodyVectorizationFailed;
        event EventHandler FileBodyVectorizationAborted;
        event EventHandler FileLoadingComplete;
        event EventHandler FileLoadingFailed;
        event EventHandler FileLoadingAborted;
        event EventHandler FileLoadingStarted;
        event EventHandler NeedRedraw;

        Action<String, bool> TakeScreenShot { get; set; } 
        /// <summary>
        /// Marked as possibly null, while Layers is marked never null.
        /// </summary>
        [CanBeNull] string CurrentLayoutName { get; }
        bool DeleteWarning { get; set; }
        bool LowMemoryWarning { get; set; }
        bool WebConvertingWarning { get; set; }
        bool NavigationAuto2D3D { get; set; }
        bool NavigationFreeTransform { get; set; }
        bool InertialTransform { get; set; }
        bool ReuseGpsMatrix { get; set; }
        [NotNull] ReadOnlyCollection<LayerInfo> Layers { get; }
        bool IsCurrentSpace3D { get; }
        MarkUpController MarkupController { get; }
        ObjectPropertyStruct EditableProperties { get; set; }
        RenderMode RenderMode { get; set; }
        bool IsPerspectiveRenderingEnabled { get; set; }
        double LensLength { get; set; }
        ReadOnlyCollection<string> Views { get; }

		float AlphaFrameFactor { get; set; }
		float AlphaBodyFactor { get; set; }
		float Lightness { get; set; }
		bool UseMaterials { get; set; }
        bool IsQualityRenderEnabled { get; set; }
		bool IsGrayscaleEnabled { get; set; }
		bool UseStandardLights { get; set; }

		bool FillTrueTypeFonts { get; set; }
		bool ForceUseAlternateFont { get; set; }
		string AlternateFontFileName { get; set; }
        ReadOnlyCollection<string> Layouts { get; }
        
        ReadOnlyCollection<string> UnitsFormats { get; }
        
        IFile LoadedFile { get; set; }
        [CanBeNull] IFile EmbeddedFile { get; set; }
		MotionManager DeviceMotionManager { get; }
        
        bool IsFileReloaded { get; }
		bool IsFirstDrawingOfScene { get; }
        bool IsOpenGlViewInitialized { get; set; }
        bool IsLoadingFile { get; }
        bool IsFileLoaded { get; }
        
        ObjectPropertyStruct EditableDefaultProperties { get; set; }
       
        GLDrawFlags GlDrawFlags { get; set; }
		bool IsRendering { get; set; }
        bool ExportMarkupScenetoDwg(IntPtr markupscene, string filename);
        void SelectView(int index);
        void SetStandardView(StandardView standardView);
        bool IsMarkupVisible();
        void SetMarkupVisible(bool isMarkupVisible);
        void SetMarkupTextScale(int val);
        void SetBackgroundColor(DrawingBackgroundColor color);
        void SaveScene();
        void SetGLNavigatorType(int type);
		Task LoadFile(IFile file, IFile embeddedFile, Action beforeLoadingAction);
        bool CloseFile();
        void UnloadFile();
        bool IsLoaded(string path);
        /// <summary>
        /// toolData defaults to IntPtr.Zero when the caller passes no tool data.
        /// </summary>
        void SetActiveTool(int id, IntPtr toolData = default(IntPtr));
        bool SetEditableText(string editableText);
        bool SetEditableDescription(string str);
        void SetLoopTool(int id);
        [CanBeNull] string GetEditableText();
        [CanBeNull] string GetEditableDescription();
        int GetLoopTool();
        void Redraw();
		bool SelectedEntityFinishEditing(bool reselect);
        void SelectedEntityDelete();
		void Undo();
		void Redo();
		bool LoadMarkupScene(bool force = false);
        void LoadPunchlistData();
        void UpdateEntityLabelTextures(bool createTextureFromHtml = false);
        Tuple<int, System.Collections.Generic.List<CMarkupAttachedResource>> GetAllMarkupResources(string markupDataPath);
        int SelectLayout(int index);
        int GetMissingsCount(int i);
        string GetMissingName(int type, int index);
        void LoadMaterialTextures();
		bool GetProgress(out float progress, out ProgressState state);
        void ZoomExtents();
        void CreateTextures();
        void SetViewSize(int viewWidth, int viewHeight);
        int GetToolStatus();
        /// <summary>
        /// Touch input arrives in three steps (started, changed and ended), each with the current
        /// touch locations; only the changed step returns a result.
        /// </summary>
        void OnTouchInputStarted(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations);
        void OnTouchInputEnded(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations);
        bool OnTouchInputChanged(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations);
        bool HitFocusRect(float screenX, float screenY);
        bool SelectEntity(float screenX, float screenY, int flags);
        void Render();
        /// <summary>
        /// Returns the color as three separate integer channels through out parameters; alpha comes
        /// separately from GetBackgroundAlpha.
        /// </summary>
        void GetBackgroundColor(out int r, out int g, out int b);
        void GetSceneExtentsScale(out double scaleX, out double scaleY);
        int GetBackgroundAlpha();
        void GetBackingSize(out float widthB, out float heightB);
    }

    public enum MarkupObjectType
    {
        ObjUndefined,
        ObjLine,
        ObjBubbleLine,
        ObjCurve,
        ObjCircle,
        ObjRectangle,
        ObjText,
        ObjLeader,
        ObjDimension
    }

    public enum MeasurementValue
    {
        English,
        Metric
    }

    public enum GLRenderMode
    {
        /// <summary>
        /// Last is 3, one past Shaded, so it equals the number of render modes declared before it.
        /// </summary>
        Wireframe = 0,
        HiddenLine = 1,
        Shaded = 2,
        Last = 3
    }

	public enum CMarkupAttachedResourceType
	{
		Photo = 0,
		Video = 1,
		Audio = 2,
		Texture = 3,
		Punchlist = 4
	}

    /// <summary>
    /// Packs four fields into 16 bits: frame bits in 0x000F, body bits in 0x00F0, background bits
    /// in 0x0F00, and the Selected and SectionGrid flags in 0x1000 and 0x2000.
    /// </summary>
    [Flags]
    public enum GLDrawFlags : ushort
    {
        DrawColorFrame = 0x0001,
        DrawAlphaFrame = 0x0002,
        /// <summary>
        /// DrawFrame sets all four low bits, so it works as a mask: flags &amp; DrawFrame is
        /// nonzero when either frame flag is set.
        /// </summary>
        DrawFrame = 0x000F,

        DrawColorBody = 0x0010,
        DrawAlphaBody = 0x0020,
        DrawDepthBody = 0x0040,
        DrawBody = 0x00F0,

        /// <summary>
        /// The three preset styles combine the bits above; DrawHiddenLine is 0x0001 | 0x0040 =
        /// 0x0041, a color frame plus a depth body.
        /// </summary>
        DrawWireframe = DrawColorFrame,
        DrawHiddenLine = DrawColorFrame | DrawDepthBody,
        DrawShaded = DrawColorBody,

        Selected = 0x1000,
        SectionGrid = 0x2000,

        /// <summary>
        /// These three options lie inside DrawBackgroundMask, so flags &amp; DrawBackgroundMask
        /// gives 0 when none of them is chosen.
        /// </summary>
        DrawBackgroundForceWhite = 0x0100,
        DrawBackgroundForceBlack = 0x0200,
        DrawBackgroundTransparent = 0x0400,
        DrawBackgroundMask = 0x0F00
    };
}
