/*
 * Hosts an OpenGL ES 1 surface for a drawing and delegates scene logic to a DrawingController
 * resolved when the view is built. Touches go first to a gesture detector whose double tap zooms
 * to extents. Otherwise they reach the controller as per-pointer current and previous positions,
 * and when a touch ends the controller's tool status decides which command or event fires.
 * Rendering runs synchronously on the application's SynchronizationContext and is skipped while
 * paused or until a vectorized file is ready. A render can also capture the frame and save it to a
 * given path, or crop it and save a snapshot and thumbnail for the loaded file.
 */
namespace Velrilin.Design.TurboViewer.CustomControls.DrawingView
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Windows.Input;

    using Android.Content;
    using Android.Util;
    using Android.Views;

    using CSLib.Net.Annotations;

    using Velrilin.Design.TurboViewer.Core;
    using Velrilin.Design.TurboViewer.Drawing;
    using Velrilin.Design.TurboViewer.Framework;

    using OpenTK;
    using OpenTK.Graphics;
    using OpenTK.Graphics.ES11;
    using OpenTK.Platform.Android;

    #endregion

    [UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithMembers)]
    internal sealed class DrawingView : AndroidGameView
    {
        #region Constructors and Destructors

        public DrawingView(Context context, IAttributeSet attribute)
            : base(context, attribute)
        {
            this.Initialize();
        }

        public DrawingView(IntPtr handle, Android.Runtime.JniHandleOwnership handleOwnership)
            : base(handle, handleOwnership)
        {
            this.Initialize();
        }

        #endregion

        /// <summary>
        /// Raised when a touch ends while a line, polyline, multi-polyline or primitive-editing
        /// tool is active.
        /// </summary>
        public event EventHandler OnDeselectTool;

        #region Public Properties

        /// <summary>
        /// Set once in Initialize from the instance resolver; every handler assumes it is present.
        /// </summary>
        [NotNull]
        private IDrawingController DrawingController { get; set; }

        /// <summary>
        /// Write-only trigger: a non-empty path renders at once and saves that frame there, while
        /// null or empty does nothing.
        /// </summary>
        public string ScreenShotFilePath
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                this.Render(value);
            }
        }

        /// <summary>
        /// Receives the controller's editable text when a touch ends during text or hyperlink
        /// creation.
        /// </summary>
        public ICommand OnMultilineTextInputCommand { get; set; }

        public ICommand ViewEntitySelectedCommand { get; set; }

        public ICommand DeleteEntityCommand { get; set; }

        public ICommand ViewOpenPropertyDialogCommand { get; set; }

        public string MultilineTextInput { get; set; }

        /// <summary>
        /// Reads and writes go through _syncRoot, so the flag set by Pause and Resume is read
        /// consistently inside Render.
        /// </summary>
        private bool Paused
        {
            get
            {
                lock (this._syncRoot)
                {
                    return this._pause;
                }
            }

            set
            {
                lock (this._syncRoot)
                {
                    this._pause = value;
                }
            }
        }

        #endregion

        #region Fields

        private GestureDetector _gestureScanner;

        private GestureListener _gesturelistener;

        private bool _pause;

        private readonly object _syncRoot = new object();

        /// <summary>
        /// Last known position per pointer id, filled by GetTouches and emptied when a touch ends.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, PointF> _previousTouchLocations =
            new System.Collections.Generic.Dictionary<int, PointF>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// When the gesture detector consumes the event, the controller sees nothing and no render
        /// runs. e.Action is compared whole, so secondary-pointer down and up events, whose action
        /// value carries a pointer index, fall to the default branch and return without a render.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (this._gestureScanner.OnTouchEvent(e))
            {
                return true;
            }

            this.DrawingController.GetToolStatus();

            // Handle the touch event. 
            MotionEventActions eventAction = e.Action;
            switch (eventAction)
            {
                    // User touches the screen. 
                case MotionEventActions.Down:
                    this.DrawingController.OnTouchInputStarted(this.GetTouches(e));
                    break;

                    // User moves finger on screen. 
                case MotionEventActions.Move:
                    this.DrawingController.OnTouchInputChanged(this.GetTouches(e));
                    break;

                    // Finger is lifted from the screen. 
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.Outside:
                    this.DrawingController.OnTouchInputEnded(this.GetTouches(e));

                    // First pointer's position, used for entity selection in the default branch.
                    float x = e.GetX(0);
                    float y = e.GetY(0);

                    // Read after OnTouchInputEnded, so the status is whatever the controller holds
                    // once it has handled the end.
                    switch ((ToolStatus)this.DrawingController.GetToolStatus())
                    {
                        case ToolStatus.TextCreating:
                            this.MultilineTextInput = null;
                            this.MultilineTextInput = this.DrawingController.GetEditableText();

                            if (this.OnMultilineTextInputCommand != null)
                            {
                                this.OnMultilineTextInputCommand.Execute(this.MultilineTextInput);
                            }

                            break;
                        case ToolStatus.HyperlinkCreating:
                            // Unlike text creation, a null from the controller becomes "Text"
                            // here.
                            this.MultilineTextInput = this.DrawingController.GetEditableText() ?? "Text";

                            if (this.OnMultilineTextInputCommand != null)
                            {
                                this.OnMultilineTextInputCommand.Execute(this.MultilineTextInput);
                            }

                            break;

                        case ToolStatus.CreateLine:
                        case ToolStatus.CreateMultiPolyline:
                        case ToolStatus.CreatePolyline:
                            if (this.OnDeselectTool != null)
                            {
                                this.OnDeselectTool(this, EventArgs.Empty);
                            }

                            break;

                        case ToolStatus.PrimitiveEditing:
                            if (this.OnDeselectTool != null)
                            {
                                this.OnDeselectTool(this, EventArgs.Empty);
                            }

                            break;

                        // These two commands are executed without a null check, so they must be
                        // set before the view meets these statuses.
                        case ToolStatus.EntityEditing:
                            this.DeleteEntityCommand.Execute(null);
                            break;
                        case ToolStatus.EntitySelected:
                            this.ViewOpenPropertyDialogCommand.Execute(null);
                            break;
                        default:
                            if (this.DrawingController.SelectEntity(x, y) && this.ViewEntitySelectedCommand != null)
                            {
                                this.ViewEntitySelectedCommand.Execute(null);
                            }

                            break;
                    }

                    // The next touch sequence then starts with previous positions equal to current
                    // ones.
                    this._previousTouchLocations.Clear();
                    break;
                default:
                    return true;
            }

            // Down, Move and the end cases all reach this one render.
            this.Render();

            return true;
        }

        #endregion

        #region Methods

        public override void Pause()
        {
            // Set before the base pause, so Render returns early from then on.
            this.Paused = true;
            base.Pause();
        }

        public override void Resume()
        {
            this.Paused = false;
            base.Resume();
        }

        protected override void CreateFrameBuffer()
        {
            // The API level must be set before the base class creates the buffer.
            this.ContextRenderingApi = GLVersion.ES1;
            base.CreateFrameBuffer();
        }

        protected override void DestroyFrameBuffer()
        {
            // Native GL data is reset only after the base teardown.
            base.DestroyFrameBuffer();
            NativeMethods.ResetGLData();
        }

        /// <summary>
        /// Runs once the GL context exists. It makes the context current before any GL call, then
        /// sets flat shading with depth testing and no lighting, alpha test or fog. Only after that
        /// does it size the controller's view, mark GL as ready, subscribe to NeedRedraw and build
        /// textures ahead of the first render. Label textures are rebuilt here only if a file is
        /// already loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.MakeCurrent();

            GL.Disable(All.Lighting);
            GL.ShadeModel(All.Flat);
            GL.ClearDepth(1.0f);
            GL.Enable(All.DepthTest);
            GL.DepthFunc(All.Lequal);
            GL.Disable(All.AlphaTest);
            GL.Disable(All.Fog);

            GL.LoadIdentity();

            GL.MatrixMode(All.Projection);

            this.DrawingController.SetViewSize(this.Size.Width, this.Size.Height);
            this.DrawingController.IsOpenGlViewInitialized = true;
            this.DrawingController.NeedRedraw += this.OnNeedRedraw;
            this.DrawingController.CreateTextures();

            if (this.DrawingController.IsFileLoaded)
            {
                this.DrawingController.UpdateEntityLabelTextures();
            }

            this.Render();
        }

        /// <summary>
        /// Mirrors the subscription in OnLoad, so the controller no longer triggers Render on this
        /// view.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            this.DrawingController.NeedRedraw -= this.OnNeedRedraw;
            base.OnUnload(e);
        }

        private void Initialize()
        {
            // 8 bits per RGBA channel, a 16-bit depth buffer and no stencil.
            this.GraphicsMode = new AndroidGraphicsMode(new ColorFormat(8, 8, 8, 8), 16, 0, 0, 0, false);

            this.DrawingController = ApplicationBase.InstanceResolver.Resolve<DrawingController>();
            // Lets the controller trigger a render through this view.
            this.DrawingController.TakeScreenShot = this.Render;

            // One listener object serves as both gesture and double-tap listener.
            this._gesturelistener = new GestureListener(this.DoubleTapAction);
            this._gestureScanner = new GestureDetector(this._gesturelistener);
            this._gestureScanner.SetOnDoubleTapListener(this._gesturelistener);
        }

        /// <summary>
        /// Lazy iterator: _previousTouchLocations changes only while the consumer enumerates, and
        /// enumerating the same result twice yields previous equal to current the second time. A
        /// pointer seen for the first time gets previous equal to current. For example, pointer 0
        /// at (10, 20) and then at (15, 22) yields previous (10, 20) and current (15, 22) on the
        /// second event.
        /// </summary>
        [NotNull]
        private System.Collections.Generic.IEnumerable<TouchLocation> GetTouches(
            [NotNull] MotionEvent motionEvent)
        {
            var pointerCount = motionEvent.PointerCount;

            for (int pointerIndex = 0; pointerIndex < pointerCount; pointerIndex++)
            {
                // For each pointer of the touch event, store its "previous" and "current" locations and add it to the collection
                var touchLocation = new TouchLocation();

                var touchId = motionEvent.GetPointerId(pointerIndex);

                touchLocation.CurrentXPosition = motionEvent.GetX(pointerIndex);
                touchLocation.CurrentYPosition = motionEvent.GetY(pointerIndex);

                if (this._previousTouchLocations.ContainsKey(touchId))
                {
                    touchLocation.PreviousXPosition = this._previousTouchLocations[touchId].X;
                    touchLocation.PreviousYPosition = this._previousTouchLocations[touchId].Y;

                    this._previousTouchLocations[touchId] = new PointF(
                        touchLocation.CurrentXPosition,
                        touchLocation.CurrentYPosition);
                }
                else
                {
                    touchLocation.PreviousXPosition = touchLocation.CurrentXPosition;
                    touchLocation.PreviousYPosition = touchLocation.CurrentYPosition;
                }

                this._previousTouchLocations[touchId] = new PointF(
                    touchLocation.CurrentXPosition,
                    touchLocation.CurrentYPosition);
                yield return touchLocation;
            }
        }

        private void OnNeedRedraw(object sender, EventArgs eventArgs)
        {
            this.Render();
        }

        /// <summary>
        /// Send blocks until the callback has run on the main context. Label textures are updated
        /// before the loaded check. The frame is skipped while paused, with no loaded file, during
        /// loading, or before the native side reports vectorization.
        /// </summary>
        private void Render(
            [CanBeNull] string fileName = null,
            bool needPreview = false)
        {
            Android.App.Application.SynchronizationContext.Send(
                arguments =>
                    {
                        if (this.Paused)
                        {
                            return;
                        }

                        this.DrawingController.UpdateEntityLabelTextures();

                        if (!this.DrawingController.IsFileLoaded)
                        {
                            return;
                        }

                        if (this.DrawingController.IsLoadingFile || !NativeMethods.IsFileVectorized())
                        {
                            return;
                        }

                        this.MakeCurrent();

                        GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
                        GL.EnableClientState(All.VertexArray);
                        GL.EnableClientState(All.ColorArray);

                        // Draw
                        this.DrawingController.Render();

                        // Capture happens before SwapBuffers, so ReadPixels sees the frame just
                        // drawn.
                        if (!string.IsNullOrEmpty(fileName) || needPreview)
                        {
                            this.Snapshot(fileName, needPreview);
                        }

                        this.SwapBuffers();
                    },
                null);
        }

        /// <summary>
        /// Redraws once with DrawDwg and DrawOsnap cleared and DrawSnapshot set, and reads that
        /// frame. It then restores the saved flags and redraws, so the frame that gets swapped
        /// shows the normal view.
        /// </summary>
        private void Snapshot(string fileName, bool needPreview)
        {
            var drawFlags = this.DrawingController.GlDrawFlags;
            this.DrawingController.GlDrawFlags = (drawFlags & ~(GLDrawFlags.DrawDwg | GLDrawFlags.DrawOsnap))
                                                 | GLDrawFlags.DrawSnapshot;
            this.DrawingController.Render();

            this.CreateBitmap(fileName, needPreview);
            this.DrawingController.GlDrawFlags = drawFlags;
            this.DrawingController.Render();
        }

        private void CreateBitmap(string fileName, bool needPreview)
        {
            // 4 bytes per pixel in RGBA order; a 100 by 50 view needs 20000 bytes. If ReadPixels
            // throws, the error is logged and the buffer stays zeroed.
            var buffer = new byte[this.Width * this.Height * 4];

            GL.PixelStore(All.PackAlignment, 4);
            try
            {
                GL.ReadPixels(0, 0, this.Width, this.Height, All.Rgba, All.UnsignedByte, buffer);
            }
            catch
            {
                Console.Error.WriteLine("Failed reading pixels");
            }

            int[] bitsImage = new int[this.Width * this.Height];
            int imageIndex = 0;
            // Packs each pixel into an Android color int, keeping alpha only for previews;
            // otherwise the pixel is made opaque.
            for (int pixId = 0; pixId < buffer.Length; pixId += 4)
            {
                var r = buffer[pixId + 0];
                var g = buffer[pixId + 1];
                var b = buffer[pixId + 2];
                var a = buffer[pixId + 3];
                if (needPreview)
                {
                    bitsImage[imageIndex++] = (int)Android.Graphics.Color.Argb(a, r, g, b);
                }
                else
                {
                    bitsImage[imageIndex++] = (int)Android.Graphics.Color.Rgb(r, g, b);
                }
            }

            // GL rows start at the bottom and bitmap rows at the top, so rows are swapped in
            // pairs: with height 5, rows 0 and 4 swap, 1 and 3 swap, and row 2 stays.
            for (int iRow = 0; iRow < this.Height / 2; iRow++)
            {
                var iOtherRow = this.Height - iRow - 1;
                for (int iCol = 0; iCol < this.Width; iCol++)
                {
                    var pos1 = iRow * this.Width + iCol;
                    var pos2 = iOtherRow * this.Width + iCol;
                    var temp = bitsImage[pos1];
                    bitsImage[pos1] = bitsImage[pos2];
                    bitsImage[pos2] = temp;
                }
            }

            // Previews keep alpha in ARGB_8888, while plain screenshots use 16-bit RGB_565.
            var config = needPreview ? Android.Graphics.Bitmap.Config.Argb8888 : Android.Graphics.Bitmap.Config.Rgb565;
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(bitsImage, this.Width, this.Height, config);
            if (!needPreview)
            {
                ImageHelper.SaveBitmapToFile(bitmap, fileName);
                return;
            }

            // Crops a rectangle centered in the view, sized as the scene extents scale times the
            // view size. For example, width 1000 and scaleX 0.6 give left 200 and right 800, a
            // 600-pixel-wide crop.
            double scaleX, scaleY;
            this.DrawingController.GetSceneExtentsScale(out scaleX, out scaleY);

            var left = (float)(this.Width * (1d - scaleX) * 0.5);
            var top = (float)(this.Height * (1d - scaleY) * 0.5);
            var right = (float)(this.Width * (1d + scaleX) * 0.5);
            var bottom = (float)(this.Height * (1d + scaleY) * 0.5);

            var croppedBitmap = Android.Graphics.Bitmap.CreateBitmap(
                bitmap,
                (int)left,
                (int)top,
                (int)(right - left),
                (int)(bottom - top));

            // Ensures the cache folder exists, then writes the crop as the snapshot and a copy
            // scaled with 128 as the thumbnail.
            CommonHelper.CreatePathIfNeeded(this.DrawingController.LoadedFile.CacheFolderPath);
            ImageHelper.SaveBitmapToFile(croppedBitmap, this.DrawingController.LoadedFile.SnapshotImagePath);
            ImageHelper.SaveBitmapToFile(
                ImageHelper.CreateScaledBitmap(croppedBitmap, 128),
                this.DrawingController.LoadedFile.ThumbnailImagePath);
        }

        /// <summary>
        /// Called by the gesture listener on a double tap.
        /// </summary>
        private void DoubleTapAction()
        {
            this.DrawingController.ZoomExtents();
        }
        #endregion
    }
}
