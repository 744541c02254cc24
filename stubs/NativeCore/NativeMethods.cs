// Stand-in for the native CAD/OpenGL core behind NativeMethods: it draws nothing. It keeps what the
// managed side sets (paths, flags, render settings, camera, layer visibility, the current layout and
// view, tools, textures) and answers the getters from that state. A drawing is a DXF text file read
// by CoreDocument; a file it cannot read fails to load. Markup scenes and objects: NativeMethods.Markup.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework
{
    public static partial class NativeMethods
    {
        /// <summary>
        /// Everything the core holds; Create and Destroy start it afresh.
        /// </summary>
        private class CoreState
        {
            public string DocumentsDirectory;
            public string TempDirectory;
            public string LogPath;
            public bool MemoryWarning = true;
            public bool WebConvertingWarning = true;
            public CoreDocument Document = new CoreDocument();
            public readonly Stack<CoreDocument> DocumentStack = new Stack<CoreDocument>();
            public bool LoadingAborted;
            public bool BodyVectorizationAborted;
            public bool UseScenesCache;
            public float Progress;
            public ProgressState ProgressState;
            public int ViewWidth;
            public int ViewHeight;
            public bool Perspective;
            public double LensLength = 50;
            public bool RotateBySingleTouch;
            public int UIScale = 1;
            public int InitialOrientation;
            public int AnimationFrames;
            public float AnimationDuration;
            public bool AnimationStarted;
            public bool FillTrueTypeFont;
            public bool ForceUseAlternateFont;
            public string AlternateFontFileName;
            public float AlphaBodyFactor = 1;
            public float AlphaFrameFactor = 1;
            public int[] Background = { 255, 255, 255 };
            public int BackgroundAlpha = 255;
            public int DrawFlags = 0x0001; // GLDrawFlags.DrawColorFrame: wireframe
            public bool Grayscale;
            public bool QualityRender;
            public bool Smoothing;
            public float Lightness = 1;
            public int MinimumSmoothAngle;
            public bool UseMaterials;
            public bool UseStandardLights;
            public bool SkipDraw;
            public bool InvisibleLayersTransparent;
            public readonly Dictionary<int, Tuple<int, int, int>> Textures = new Dictionary<int, Tuple<int, int, int>>();
            public int[] NavigatorTypes = new int[2];
            public double[][] NavigatorCoordinates = { new double[4], new double[4] };
            public double NavigatorAngle;
            public bool NavigatorEnabled2;
            public int NavigatorState;
            public uint NavigatorLockingFlags;
            public bool SwitchAuto2D3D;
            public bool FreeTransform;
            public bool InertialTransform;
            public Action<int> ToolStatusChanged;
            public int ActiveTool = -1;
            public int LoopTool = -1;
            public int ToolStatus;
            public CoreMarkupObject PendingInsert;
            public IntPtr Selected;
            public string AutoDescription;
            public ObjectPropertyStruct DefaultProperties;
            public int MarkupTextScale = 1;
            public bool MarkupVisible = true;
            public int LastHandle;
            public readonly Stack<Action[]> UndoSteps = new Stack<Action[]>();
            public readonly Stack<Action[]> RedoSteps = new Stack<Action[]>();
        }

        private static CoreState _core = new CoreState();

        private static CoreDocument Document
        {
            get { return _core.Document; }
        }

        #region Core lifecycle, paths, logging, memory

        public static void Create(string pathToDocumentsDirectory)
        {
            _core = new CoreState { DocumentsDirectory = pathToDocumentsDirectory };
        }

        public static void Destroy()
        {
            _core = new CoreState();
        }

        public static void SetDocumentsDirPath(string path)
        {
            _core.DocumentsDirectory = path;
        }

        public static void SetTempDirPath(string pathToTempDirectory)
        {
            _core.TempDirectory = pathToTempDirectory;
        }

        public static void SetLogPath(string path)
        {
            _core.LogPath = path;
        }

        /// <summary>
        /// This process's memory, as the phone's memory report would give it.
        /// </summary>
        public static string GetiOsMemoryInfo()
        {
            return string.Format("Managed memory: {0} KB", GC.GetTotalMemory(false) / 1024);
        }

        /// <summary>
        /// Zero: the stand-in keeps no vectorised geometry, so it never runs low on memory.
        /// </summary>
        public static int GetLowMemoryWarningLevel()
        {
            return 0;
        }

        public static bool GetIsMemoryWarningON()
        {
            return _core.MemoryWarning;
        }

        public static void SetIsMemoryWarningON(bool value)
        {
            _core.MemoryWarning = value;
        }

        public static bool GetIsWebConvertingWarningON()
        {
            return _core.WebConvertingWarning;
        }

        public static void SetIsWebConvertingWarningON(bool value)
        {
            _core.WebConvertingWarning = value;
        }

        #endregion

        #region File loading, vectorisation, document stack, scene cache

        /// <summary>
        /// Loads the drawing at fileName, or else the converted copy at cachePath. Nothing changes when
        /// neither is a readable drawing or a stop was requested meanwhile.
        /// </summary>
        public static bool LoadFile(string fileName, string cachePath)
        {
            _core.LoadingAborted = false;
            SetProgress(ProgressState.Loading, 0);
            var document = CoreDocument.Read(fileName) ?? CoreDocument.Read(cachePath);
            if (document == null || _core.LoadingAborted)
            {
                SetProgress(ProgressState.Error, 0);
                return false;
            }
            document.Path = fileName;
            document.Loaded = true;
            ShowDocument(document);
            SetProgress(ProgressState.Loading, 1);
            return true;
        }

        public static void CloseFile()
        {
            ShowDocument(new CoreDocument());
            SetProgress(ProgressState.Undefined, 0);
        }

        public static bool CreateEmptyModel(double[] minExtents, double[] maxExtents)
        {
            if (minExtents == null || maxExtents == null || minExtents.Length < 3 || maxExtents.Length < 3)
            {
                return false;
            }
            var document = new CoreDocument { Loaded = true, Vectorized = true, ExtMin = (double[])minExtents.Clone(), ExtMax = (double[])maxExtents.Clone() };
            ShowDocument(document);
            return true;
        }

        public static bool IsFileLoaded()
        {
            return Document.Loaded;
        }

        public static bool IsFileLoaded(string fileName)
        {
            return Document.Loaded && Document.Path == fileName;
        }

        public static bool Vectorize()
        {
            if (!Document.Loaded || _core.LoadingAborted)
            {
                return false;
            }
            Document.Vectorized = true;
            SetProgress(ProgressState.Vectorizing, 1);
            return true;
        }

        public static bool IsFileVectorized()
        {
            return Document.Vectorized;
        }

        /// <summary>
        /// Work runs to its end inside the call, so nothing is ever in progress between calls.
        /// </summary>
        public static bool IsVectorizingInProgress()
        {
            return false;
        }

        public static bool IsBodyVectorizationInProgress()
        {
            return false;
        }

        public static bool VectorizeBody()
        {
            _core.BodyVectorizationAborted = false;
            if (!Document.Vectorized)
            {
                return false;
            }
            Document.BodyVectorized = true;
            SetProgress(ProgressState.Rendering, 1);
            return true;
        }

        public static bool IsBodyVectorized()
        {
            return Document.BodyVectorized;
        }

        public static void ResetBodyScene()
        {
            Document.BodyVectorized = false;
        }

        public static void StopFileLoading()
        {
            _core.LoadingAborted = true;
        }

        public static void StopVectorization()
        {
            _core.LoadingAborted = true;
        }

        public static void StopBodyVectorization()
        {
            _core.BodyVectorizationAborted = true;
        }

        public static bool IsFileLoadingAborted()
        {
            return _core.LoadingAborted;
        }

        public static bool IsBodyVectorizationAborted()
        {
            return _core.BodyVectorizationAborted;
        }

        public static float GetLoadingProgress()
        {
            return Document.Loaded ? 1 : 0;
        }

        public static bool GetProgress(out float progress, out ProgressState state)
        {
            progress = _core.Progress;
            state = _core.ProgressState;
            return state != ProgressState.Undefined;
        }

        /// <summary>
        /// Keeps the open document on the stack, where it stays until popped; the next load opens a
        /// new one.
        /// </summary>
        public static bool PushDocument()
        {
            if (!Document.Loaded)
            {
                return false;
            }
            _core.DocumentStack.Push(Document);
            return true;
        }

        public static bool PopDocument()
        {
            if (_core.DocumentStack.Count == 0)
            {
                return false;
            }
            ShowDocument(_core.DocumentStack.Pop());
            return true;
        }

        public static bool PopDocumentExact(string fileName)
        {
            if (!_core.DocumentStack.Any(d => d.Path == fileName))
            {
                return false;
            }
            while (_core.DocumentStack.Peek().Path != fileName)
            {
                _core.DocumentStack.Pop();
            }
            ShowDocument(_core.DocumentStack.Pop());
            return true;
        }

        public static int DocumentsStackSize()
        {
            return _core.DocumentStack.Count;
        }

        public static string GetDrawingCurrentSceneName()
        {
            return Document.SceneName;
        }

        public static void SetDrawingCurrentSceneName(string value)
        {
            Document.SceneNames[Document.SceneIndex] = value;
        }

        /// <summary>
        /// The scene cache holds vectorised geometry, which the stand-in never makes: there is never a
        /// cache to save or find.
        /// </summary>
        public static bool isNeedToSaveScenesCache()
        {
            return false;
        }

        public static bool SaveScenesCache()
        {
            return false;
        }

        public static int isScenesCacheExists(string fileName)
        {
            return 0;
        }

        public static void UseScenesCache(bool bUse)
        {
            _core.UseScenesCache = bUse;
        }

        /// <summary>
        /// The files of that kind (0 fonts, 1 external references, 2 raster images) the open drawing
        /// refers to and its folder lacks; the stand-in needs no fonts.
        /// </summary>
        public static int GetMissingsCount(int type)
        {
            return type >= 0 && type < Document.Missings.Length ? Document.Missings[type].Count : 0;
        }

        public static string GetMissingName(int type, int index)
        {
            return type >= 0 && type < Document.Missings.Length ? Document.Missings[type].ElementAtOrDefault(index) : null;
        }

        /// <summary>
        /// A DXF file carries no BIM properties.
        /// </summary>
        public static int GetBIMPropsCount()
        {
            return 0;
        }

        public static string GetBIMProperty(int index)
        {
            return null;
        }

        private static void ShowDocument(CoreDocument document)
        {
            _core.Document = document;
            _core.UndoSteps.Clear();
            _core.RedoSteps.Clear();
            _core.Selected = IntPtr.Zero;
            _core.PendingInsert = null;
            Fit();
        }

        private static void SetProgress(ProgressState state, float progress)
        {
            _core.ProgressState = state;
            _core.Progress = progress;
        }

        #endregion

        #region Views, standard views, camera, animation, touch navigation

        public static void SetViewSize(int viewWidth, int viewHeight)
        {
            _core.ViewWidth = viewWidth;
            _core.ViewHeight = viewHeight;
            Fit();
        }

        public static void GetBackingSize(out float width, out float height)
        {
            width = _core.ViewWidth;
            height = _core.ViewHeight;
        }

        public static void ZoomExtents()
        {
            Fit();
        }

        /// <summary>
        /// Back to the whole drawing seen from the current standard view, as ZoomExtents.
        /// </summary>
        public static void ResetView()
        {
            Fit();
        }

        /// <summary>
        /// Top, Front, Right, Back, Left, Bottom (0-5), Perspective (6: south-east isometric with
        /// perspective on) and the isometric SE, SW, NW, NE views (10-13). Other views turn
        /// perspective off.
        /// </summary>
        public static void SelectStandardView(int view)
        {
            Document.StandardView = view;
            _core.Perspective = view == 6;
            Fit();
        }

        public static int GetViewsCount()
        {
            return Document.Views.Count;
        }

        public static string GetViewName(int index)
        {
            return index >= 0 && index < Document.Views.Count ? Document.Views[index].Name : null;
        }

        /// <summary>
        /// Named views are model-space views seen from the top: the model layout becomes current and
        /// the view's rectangle fills the screen.
        /// </summary>
        public static void SelectView(int index)
        {
            if (index < 0 || index >= Document.Views.Count)
            {
                return;
            }
            var view = Document.Views[index];
            Document.CurrentView = index;
            if (Document.ModelLayoutIndex >= 0)
            {
                Document.CurrentLayout = Document.ModelLayoutIndex;
            }
            Document.StandardView = 0;
            var min = new[] { view.CenterX - view.Width / 2, view.CenterY - view.Height / 2, 0 };
            var max = new[] { view.CenterX + view.Width / 2, view.CenterY + view.Height / 2, 0 };
            Document.HomeMatrix = CoreMatrix.Fit(min, max, CoreMatrix.Identity(), _core.ViewWidth, _core.ViewHeight);
            Document.ViewMatrix = (float[])Document.HomeMatrix.Clone();
        }

        public static bool SetViewMatrix(float[] matrix, int length)
        {
            if (matrix == null || length != 16)
            {
                return false;
            }
            Document.ViewMatrix = (float[])matrix.Clone();
            return true;
        }

        public static bool GetViewMatrix(float[] matrix, int length)
        {
            if (matrix == null || length != 16)
            {
                return false;
            }
            Array.Copy(Document.ViewMatrix, matrix, 16);
            return true;
        }

        public static void SetWindowsViewTransform(double scaleX, double scaleY, double scaleZ, double x, double y)
        {
            var matrix = CoreMatrix.Scale(scaleX, scaleY, scaleZ);
            matrix[12] = (float)x;
            matrix[13] = (float)y;
            Document.ViewMatrix = matrix;
        }

        /// <summary>
        /// Rotations in degrees about the screen axes, the scale factor and the shift in pixels, all
        /// about the screen centre.
        /// </summary>
        public static void ChangeView(float xRotationAdd, float yRotationAdd, float scaleFactorMult, float xTranslationAdd, float yTranslationAdd)
        {
            var change = CoreMatrix.Multiply(CoreMatrix.Translation(xTranslationAdd * 2.0 / ViewWidth, -yTranslationAdd * 2.0 / ViewHeight), CoreMatrix.Scale(scaleFactorMult, scaleFactorMult, scaleFactorMult));
            change = CoreMatrix.Multiply(change, CoreMatrix.Multiply(CoreMatrix.Rotation(0, xRotationAdd), CoreMatrix.Rotation(1, yRotationAdd)));
            Document.ViewMatrix = CoreMatrix.Multiply(change, Document.ViewMatrix);
        }

        public static void GetSceneSize(out double sizeX, out double sizeY, out double sizeZ)
        {
            sizeX = Document.ExtMax[0] - Document.ExtMin[0];
            sizeY = Document.ExtMax[1] - Document.ExtMin[1];
            sizeZ = Document.ExtMax[2] - Document.ExtMin[2];
        }

        /// <summary>
        /// The share of the screen's width and height (0 to 1, centred) that the drawing's extents
        /// cover under the current view matrix.
        /// </summary>
        public static void GetSceneExtentsScale(out double scaleX, out double scaleY)
        {
            var bounds = CoreMatrix.Bounds(Document.ViewMatrix, Document.ExtMin, Document.ExtMax);
            scaleX = Math.Min(1, (bounds[2] - bounds[0]) / 2);
            scaleY = Math.Min(1, (bounds[3] - bounds[1]) / 2);
        }

        /// <summary>
        /// Shift in pixels, rotation in degrees and scale of the current view against the last fitted
        /// one.
        /// </summary>
        public static void GetTransformationInScreenCoordinate(out double deltaX, out double deltaY, out double angle, out double scale)
        {
            var m = Document.ViewMatrix;
            var home = Document.HomeMatrix;
            deltaX = (m[12] - home[12]) * ViewWidth / 2;
            deltaY = -(m[13] - home[13]) * ViewHeight / 2;
            angle = (Math.Atan2(m[1], m[0]) - Math.Atan2(home[1], home[0])) * 180 / Math.PI;
            scale = Math.Sqrt(m[0] * m[0] + m[1] * m[1]) / Math.Sqrt(home[0] * home[0] + home[1] * home[1]);
        }

        public static bool IsPerspectiveEnabled()
        {
            return _core.Perspective;
        }

        public static void TogglePerspective(bool value)
        {
            _core.Perspective = value;
        }

        /// <summary>
        /// The camera switches between its orthographic and perspective state.
        /// </summary>
        public static void SwitchCameraState()
        {
            _core.Perspective = !_core.Perspective;
        }

        public static double GetLensLength()
        {
            return _core.LensLength;
        }

        public static void SetLensLength(double value)
        {
            _core.LensLength = value;
        }

        public static bool IsRotateBySingleTouch()
        {
            return _core.RotateBySingleTouch;
        }

        public static void SetIsRotateBySingleTouch(bool value)
        {
            _core.RotateBySingleTouch = value;
        }

        public static void SetInitialOrientation(int angle)
        {
            _core.InitialOrientation = angle;
        }

        public static bool GetIsFirstDrawingOfScene()
        {
            return !Document.Drawn;
        }

        /// <summary>
        /// A whole-pixel scale from the screen density, 160 dpi being 1, when autoScale is set;
        /// otherwise the scale already set.
        /// </summary>
        public static int CalculateUIScale(int DPI, int autoScale)
        {
            return autoScale != 0 ? Math.Max(1, (DPI + 80) / 160) : _core.UIScale;
        }

        public static int GetUIScale()
        {
            return _core.UIScale;
        }

        public static void SetUIScale(int val)
        {
            _core.UIScale = val;
        }

        public static void SetAnimation(int type, float duration, int frames)
        {
            _core.AnimationDuration = duration;
            _core.AnimationFrames = frames;
            _core.AnimationStarted = false;
        }

        public static bool NeedStartAnimation(out float duration)
        {
            duration = _core.AnimationDuration;
            if (_core.AnimationStarted || _core.AnimationFrames <= 0)
            {
                return false;
            }
            _core.AnimationStarted = true;
            return true;
        }

        /// <summary>
        /// Counts a frame off the animation; true while frames remain.
        /// </summary>
        public static bool AnimationStep()
        {
            if (_core.AnimationFrames > 0)
            {
                _core.AnimationFrames--;
            }
            return _core.AnimationFrames > 0;
        }

        /// <summary>
        /// With a markup tool active, a gesture places a new object's points; otherwise it moves the
        /// camera, and the status starts again from TsUndefined, so the end of the gesture reports
        /// only what the gesture did (a selection, or nothing).
        /// </summary>
        public static void OnTouchInputStarted(TouchLocation[] locations, int count)
        {
            var scene = ActiveScene;
            if (IsCreationTool(_core.ActiveTool) && scene != null && !scene.ReadOnly)
            {
                _core.PendingInsert = new CoreMarkupObject { Scene = scene, Type = (CommandID)_core.ActiveTool, Properties = scene.Defaults, Description = _core.AutoDescription };
                AddTouchPoint(locations[0]);
            }
            else
            {
                SetStatus(ToolStatus.TsUndefined);
            }
        }

        /// <summary>
        /// One finger pans (or turns a 3D model when set to rotate by single touch); two fingers zoom
        /// by the change of their distance and pan by the move of their midpoint.
        /// </summary>
        public static bool OnTouchInputChanged(TouchLocation[] locations, int count)
        {
            if (_core.PendingInsert != null)
            {
                if (_core.PendingInsert.Points.Count > 1)
                {
                    _core.PendingInsert.Points.RemoveAt(_core.PendingInsert.Points.Count - 1);
                }
                AddTouchPoint(locations[0]);
                return true;
            }
            var a = locations[0];
            float dx = a.CurrentXPosition - a.PreviousXPosition;
            float dy = a.CurrentYPosition - a.PreviousYPosition;
            if (count == 1 && _core.RotateBySingleTouch && Document.IsCurrentSpace3D)
            {
                ChangeView(dy / 2, dx / 2, 1, 0, 0);
            }
            else if (count == 1)
            {
                ChangeView(0, 0, 1, dx, dy);
            }
            else
            {
                var b = locations[1];
                double before = Math.Sqrt(Math.Pow(a.PreviousXPosition - b.PreviousXPosition, 2) + Math.Pow(a.PreviousYPosition - b.PreviousYPosition, 2));
                double after = Math.Sqrt(Math.Pow(a.CurrentXPosition - b.CurrentXPosition, 2) + Math.Pow(a.CurrentYPosition - b.CurrentYPosition, 2));
                ChangeView(0, 0, before > 0 ? (float)(after / before) : 1, (dx + b.CurrentXPosition - b.PreviousXPosition) / 2, (dy + b.CurrentYPosition - b.PreviousYPosition) / 2);
            }
            return true;
        }

        public static void OnTouchInputEnded(TouchLocation[] locations, int count)
        {
            if (_core.PendingInsert != null)
            {
                CommitInsert();
            }
        }

        /// <summary>
        /// False: the camera stops with the finger, there is no inertial motion left to draw.
        /// </summary>
        public static bool OnPostTouchInput()
        {
            return false;
        }

        private static int ViewWidth
        {
            get { return Math.Max(_core.ViewWidth, 1); }
        }

        private static int ViewHeight
        {
            get { return Math.Max(_core.ViewHeight, 1); }
        }

        /// <summary>
        /// Shows the document's extents from its standard view; this fitted view is also the one the
        /// screen transformation is measured against.
        /// </summary>
        private static void Fit()
        {
            double[] angles;
            switch (Document.StandardView)
            {
                case 1: angles = new double[] { -90, 0 }; break;
                case 2: angles = new double[] { -90, -90 }; break;
                case 3: angles = new double[] { -90, 180 }; break;
                case 4: angles = new double[] { -90, 90 }; break;
                case 5: angles = new double[] { 180, 0 }; break;
                case 6:
                case 10: angles = new double[] { -54.7356, -45 }; break;
                case 11: angles = new double[] { -54.7356, 45 }; break;
                case 12: angles = new double[] { -54.7356, 135 }; break;
                case 13: angles = new double[] { -54.7356, -135 }; break;
                default: angles = new double[] { 0, 0 }; break;
            }
            var rotation = CoreMatrix.Multiply(CoreMatrix.Rotation(0, angles[0]), CoreMatrix.Rotation(2, angles[1]));
            Document.HomeMatrix = CoreMatrix.Fit(Document.ExtMin, Document.ExtMax, rotation, _core.ViewWidth, _core.ViewHeight);
            Document.ViewMatrix = (float[])Document.HomeMatrix.Clone();
        }

        private static double[] ToScreen(BasePoint3D point)
        {
            var ndc = CoreMatrix.Transform(Document.ViewMatrix, point.X, point.Y, point.Z);
            return new[] { (ndc[0] + 1) * ViewWidth / 2, (1 - ndc[1]) * ViewHeight / 2 };
        }

        /// <summary>
        /// The drawing point under a screen point, at the given depth; false when the view looks along
        /// the drawing plane.
        /// </summary>
        private static bool FromScreen(float screenX, float screenY, float z, out BasePoint3D point)
        {
            var m = Document.ViewMatrix;
            double nx = screenX * 2.0 / ViewWidth - 1 - m[8] * z - m[12];
            double ny = 1 - screenY * 2.0 / ViewHeight - m[9] * z - m[13];
            double det = m[0] * m[5] - m[4] * m[1];
            point = new BasePoint3D { Z = z };
            if (Math.Abs(det) < 1e-12)
            {
                return false;
            }
            point.X = (float)((nx * m[5] - m[4] * ny) / det);
            point.Y = (float)((m[0] * ny - m[1] * nx) / det);
            return true;
        }

        #endregion

        #region Layouts

        public static int GetLayoutsCount()
        {
            return Document.Layouts.Count;
        }

        public static string GetLayoutName(int index)
        {
            return index >= 0 && index < Document.Layouts.Count ? Document.Layouts[index] : null;
        }

        public static int GetCurrentLayoutIndex()
        {
            return Document.CurrentLayout;
        }

        /// <summary>
        /// The name of the layout at index, -1 meaning the current layout.
        /// </summary>
        public static string GetCurrentLayoutName(int index)
        {
            return GetLayoutName(index == -1 ? Document.CurrentLayout : index);
        }

        public static void SelectLayout(int index)
        {
            if (index >= 0 && index < Document.Layouts.Count)
            {
                Document.CurrentLayout = index;
                Document.StandardView = 0;
                Fit();
            }
        }

        /// <summary>
        /// Keeps at most count layouts and returns how many remain.
        /// </summary>
        public static int SetLayoutsCount(int count)
        {
            var layouts = Document.Layouts;
            if (count >= 0 && count < layouts.Count)
            {
                layouts.RemoveRange(count, layouts.Count - count);
                Document.CurrentLayout = Math.Min(Document.CurrentLayout, Math.Max(count - 1, 0));
            }
            return layouts.Count;
        }

        #endregion

        #region Layers

        public static int GetLayersCount()
        {
            return Document.Layers.Count;
        }

        public static string GetLayerName(int index)
        {
            return Document.Layers[index].Name;
        }

        public static bool IsLayerVisible(int index)
        {
            return Document.Layers[index].Visible;
        }

        public static void GetLayerColorEx(int index, out int r, out int g, out int b)
        {
            var layer = Document.Layers[index];
            r = layer.Red;
            g = layer.Green;
            b = layer.Blue;
        }

        /// <summary>
        /// Shows or hides one layer.
        /// </summary>
        public static void SelectLayer(int layerIndex, bool visible)
        {
            if (layerIndex >= 0 && layerIndex < Document.Layers.Count)
            {
                Document.Layers[layerIndex].Visible = visible;
            }
        }

        public static void LayersAllVisible(bool visible)
        {
            Document.Layers.ForEach(l => l.Visible = visible);
        }

        public static void InvertLayersVisibility()
        {
            Document.Layers.ForEach(l => l.Visible = !l.Visible);
        }

        public static bool IsInvisibleLayersTransparent()
        {
            return _core.InvisibleLayersTransparent;
        }

        public static void SetInvisibleLayersTransparent(bool transparent)
        {
            _core.InvisibleLayersTransparent = transparent;
        }

        #endregion

        #region Rendering, render modes, frame, background, fonts, textures

        /// <summary>
        /// The frame calls draw nothing; DrawSpace only records that the scene has been drawn once.
        /// </summary>
        public static void DrawSpace()
        {
            Document.Drawn = true;
        }

        public static void FrameRenderingStarted()
        {
        }

        public static void FrameRenderingFinished()
        {
        }

        public static void ClearScreen()
        {
        }

        /// <summary>
        /// Billboard entities turn to face the camera when drawn; with nothing drawn, nothing turns.
        /// </summary>
        public static void UpdateSelfRotateEntity()
        {
        }

        public static void UpdateMatrixSelfRotateEntity()
        {
        }

        public static bool IsSkipDraw()
        {
            return _core.SkipDraw;
        }

        public static void SetIsSkipDraw(bool value)
        {
            _core.SkipDraw = value;
        }

        /// <summary>
        /// 0 wireframe, 1 hidden line (x-ray with the Selected draw flag), 2 shaded; a newly opened
        /// drawing starts in wireframe.
        /// </summary>
        public static int GetRenderMode()
        {
            return Document.RenderMode;
        }

        public static void SetRenderMode(int mode)
        {
            Document.RenderMode = mode;
        }

        public static int GetDrawFlags()
        {
            return _core.DrawFlags;
        }

        public static void SetDrawFlags(ushort flags)
        {
            _core.DrawFlags = flags;
        }

        public static bool IsCurrentSpace3D()
        {
            return Document.IsCurrentSpace3D;
        }

        public static void SetBackgroundColor(int r, int g, int b)
        {
            _core.Background = new[] { r, g, b };
        }

        public static void GetBGColor(out int r, out int g, out int b)
        {
            r = _core.Background[0];
            g = _core.Background[1];
            b = _core.Background[2];
        }

        public static void SetBackgroundAlpha(int value)
        {
            _core.BackgroundAlpha = value;
        }

        public static void GetBGalpha(out int alpha)
        {
            alpha = _core.BackgroundAlpha;
        }

        public static float GetAlphaBodyFactor()
        {
            return _core.AlphaBodyFactor;
        }

        public static void SetAlphaBodyFactor(float value)
        {
            _core.AlphaBodyFactor = value;
        }

        public static float GetAlphaFrameFactor()
        {
            return _core.AlphaFrameFactor;
        }

        public static void SetAlphaFrameFactor(float value)
        {
            _core.AlphaFrameFactor = value;
        }

        public static bool GetIsGrayscaleEnabled()
        {
            return _core.Grayscale;
        }

        public static void SetIsGrayscaleEnabled(bool value)
        {
            _core.Grayscale = value;
        }

        public static bool GetIsQualityRenderEnabled()
        {
            return _core.QualityRender;
        }

        public static void SetIsQualityRenderEnabled(bool value)
        {
            _core.QualityRender = value;
        }

        public static bool GetIsSmoothingEnabled()
        {
            return _core.Smoothing;
        }

        public static void SetIsSmoothingEnabled(bool value)
        {
            _core.Smoothing = value;
        }

        public static float GetLightness()
        {
            return _core.Lightness;
        }

        public static void SetLightness(float value)
        {
            _core.Lightness = value;
        }

        public static int GetMinimumSmoothAngle()
        {
            return _core.MinimumSmoothAngle;
        }

        public static void SetMinimumSmoothAngle(int value)
        {
            _core.MinimumSmoothAngle = value;
        }

        public static bool GetUseMaterials()
        {
            return _core.UseMaterials;
        }

        public static void SetUseMaterials(bool value)
        {
            _core.UseMaterials = value;
        }

        public static bool GetUseStandardLights()
        {
            return _core.UseStandardLights;
        }

        public static void SetUseStandardLights(bool value)
        {
            _core.UseStandardLights = value;
        }

        public static bool IsFillTrueTypeFont()
        {
            return _core.FillTrueTypeFont;
        }

        public static void SetFillTrueTypeFont(bool value)
        {
            _core.FillTrueTypeFont = value;
        }

        public static bool IsForceUseAlternateFont()
        {
            return _core.ForceUseAlternateFont;
        }

        public static void SetForceUseAlternateFont(bool value)
        {
            _core.ForceUseAlternateFont = value;
        }

        public static string GetAlternateFontFileName()
        {
            return _core.AlternateFontFileName;
        }

        public static void SetAlternateFontFileName(string value)
        {
            _core.AlternateFontFileName = value;
        }

        /// <summary>
        /// Textures are kept by id with their width, height and bits per pixel.
        /// </summary>
        public static void CreateTexture(int textureId, byte[] pixels, int length, int width, int height, int bitsPerPixel)
        {
            _core.Textures[textureId] = Tuple.Create(width, height, bitsPerPixel);
        }

        public static int CreateTextureAndGetId(byte[] image, int size, int width, int height, int bitsPixel)
        {
            int id = _core.Textures.Count == 0 ? 1 : _core.Textures.Keys.Max() + 1;
            CreateTexture(id, image, size, width, height, bitsPixel);
            return id;
        }

        public static bool DestroyTexture(int textureId)
        {
            return _core.Textures.Remove(textureId);
        }

        /// <summary>
        /// The object's texture file, kept until the drawing closes.
        /// </summary>
        public static void AddEntityTextureToLoadList(int objectId, string strTexturePath)
        {
            Document.EntityTextures[objectId] = strTexturePath;
        }

        /// <summary>
        /// The GL context is gone with its textures; markup labels and markers are to be made again.
        /// </summary>
        public static void ResetGLData()
        {
            _core.Textures.Clear();
            foreach (var item in Document.MarkupScenes.SelectMany(s => s.Objects))
            {
                item.Regenerate();
            }
        }

        public static void DetachView()
        {
            _core.ViewWidth = 0;
            _core.ViewHeight = 0;
        }

        /// <summary>
        /// Writes the rectangle (in pixels) of a 32-bit RGBA image, resized by scale, as a PNG file.
        /// </summary>
        public static void SavePNG(string fileName, byte[] image, int length, int width, int height, float scale, float rectX, float rectY, float rectW, float rectH)
        {
            int x0 = Math.Max(0, Math.Min((int)rectX, width));
            int y0 = Math.Max(0, Math.Min((int)rectY, height));
            int cropWidth = Math.Max(0, Math.Min((int)rectW, width - x0));
            int cropHeight = Math.Max(0, Math.Min((int)rectH, height - y0));
            if (cropWidth == 0 || cropHeight == 0 || image == null || length < width * height * 4)
            {
                return;
            }
            double factor = scale > 0 ? scale : 1;
            int outWidth = Math.Max(1, (int)(cropWidth * factor));
            int outHeight = Math.Max(1, (int)(cropHeight * factor));
            var raw = new byte[outHeight * (outWidth * 4 + 1)];
            for (int y = 0; y < outHeight; y++)
            {
                for (int x = 0; x < outWidth; x++)
                {
                    int source = ((y0 + (int)(y / factor)) * width + x0 + (int)(x / factor)) * 4;
                    Array.Copy(image, source, raw, y * (outWidth * 4 + 1) + 1 + x * 4, 4);
                }
            }
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            var header = new byte[13];
            WriteBigEndian(header, 0, outWidth);
            WriteBigEndian(header, 4, outHeight);
            header[8] = 8;
            header[9] = 6;
            using (var file = File.Create(fileName))
            {
                file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                WritePngChunk(file, "IHDR", header);
                WritePngChunk(file, "IDAT", data.ToArray());
                WritePngChunk(file, "IEND", new byte[0]);
            }
        }

        private static void WritePngChunk(Stream stream, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(chunk, data.Length + 8, (int)~crc);
            stream.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }

        #endregion

        #region Sections (cutting planes)

        public static bool ShowSection(int show)
        {
            Document.SectionShown = show != 0;
            return Document.Loaded;
        }

        /// <summary>
        /// Shows the section on the orthogonal plane of the given type.
        /// </summary>
        public static bool SetOrthoSection(int type)
        {
            Document.OrthoSection = type;
            Document.SectionShown = true;
            return Document.Loaded;
        }

        public static void InvertSectionPlane()
        {
            Document.SectionInverted = !Document.SectionInverted;
        }

        public static void SetSectionFlags(int mask, int set)
        {
            Document.SectionFlags = (Document.SectionFlags & ~mask) | (set & mask);
        }

        public static int GetSectionFlags()
        {
            return Document.SectionFlags;
        }

        #endregion

        #region GL navigator, sensors, geo-walk navigation

        public static void setGLNavigatorType(int type)
        {
            _core.NavigatorTypes[0] = type;
        }

        public static void setGLNavigatorType2(int type)
        {
            _core.NavigatorTypes[1] = type;
        }

        public static void setGLNavigatorCoordinates(double x, double y, double z, int type)
        {
            _core.NavigatorCoordinates[0] = new[] { x, y, z, type };
        }

        public static void setGLNavigatorCoordinates2(double x, double y, double z, int type)
        {
            _core.NavigatorCoordinates[1] = new[] { x, y, z, type };
        }

        public static void setGLNavigatorAngle(double angle)
        {
            _core.NavigatorAngle = angle;
        }

        public static void setGLNavigatorEnabled2(bool enable)
        {
            _core.NavigatorEnabled2 = enable;
        }

        public static void setGLNavigatorState(int state)
        {
            _core.NavigatorState = state;
        }

        /// <summary>
        /// The navigators move to new coordinates at once, so they are never animating.
        /// </summary>
        public static bool IsGLNavigatorAnimated()
        {
            return false;
        }

        public static bool IsGLNavigatorAnimated2()
        {
            return false;
        }

        public static void GLNavigatorMakeAnimationStep()
        {
        }

        public static void GLNavigatorMakeAnimationStep2()
        {
        }

        public static void lockGLNavigator(uint mask)
        {
            _core.NavigatorLockingFlags |= mask;
        }

        public static void unlockGLNavigator(uint mask)
        {
            _core.NavigatorLockingFlags &= ~mask;
        }

        public static uint getGLNavigatorLockingFlags()
        {
            return _core.NavigatorLockingFlags;
        }

        public static bool GetIsSwitchAuto2D3D()
        {
            return _core.SwitchAuto2D3D;
        }

        public static void SetIsSwitchAuto2D3D(bool value)
        {
            _core.SwitchAuto2D3D = value;
        }

        public static bool GetIsFreeTransformON()
        {
            return _core.FreeTransform;
        }

        public static void SetIsFreeTransformON(bool value)
        {
            _core.FreeTransform = value;
        }

        public static bool GetIsInertialTransformON()
        {
            return _core.InertialTransform;
        }

        public static void SetIsInertialTransformON(bool value)
        {
            _core.InertialTransform = value;
        }

        #endregion
    }
}
