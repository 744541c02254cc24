/*
 * Android drawing controller that connects the shared DrawingControllerBase to the Android
 * platform. At construction it gives the native layer its documents directory. It draws 2D text
 * markup into power-of-two ARGB bitmaps and passes their raw pixel bytes to the base label and
 * marker texture calls. It decodes a fixed set of handle images from the app assets into native
 * textures with numeric keys, and it supplies storage paths and main-thread dispatch. Every other
 * IDrawingController member is implemented explicitly and forwards straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Android.Graphics;

using Cirrious.CrossCore.Core;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Navigation;
using Velrilin.Design.TurboViewer.Navigation.Indoor;

using Java.Nio;

namespace Velrilin.Design.TurboViewer.Drawing
{
    /// <summary>
    /// Pairs base rendering behaviour with Android-specific bitmap, asset and path handling; the
    /// explicit interface members at the end keep the interface surface identical to the base
    /// class.
    /// </summary>
    public class DrawingController : DrawingControllerBase, IDrawingController
    {
        /// <summary>
        /// The motion manager goes to the base constructor unchanged, so null is accepted here.
        /// </summary>
        public DrawingController(IHardwareMotionManager hardwareMotionManager = null)
            : base(hardwareMotionManager)
        {
            // Builds <external storage>/TurboViewer, the same string GetPathToDocumentsDirectory
            // returns; if one changes, the other must change with it or native code and managed
            // code will look in different folders.
            var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            path = System.IO.Path.Combine(path, "TurboViewer");

            NativeMethods.SetDocumentsDirPath(path);
        }

        public System.Action<string, bool> TakeScreenShot { get; set; }

        public static void SavePreviewImages(IFile displayedFile, int thumbnailSize)
        {
        }

        /// <summary>
        /// Scales so the shorter side becomes thumbnailSize and the longer side keeps the aspect
        /// ratio, e.g. 200x100 with thumbnailSize 64 gives scale 2.0 and a 128x64 result; a 100x300
        /// bitmap gives 64x192.
        /// </summary>
        public static Bitmap GetScaleImages(Bitmap bmp, int thumbnailSize)
        {
            // Null input yields null, so callers must check the result.
            if (bmp == null)
            {
                return null;
            }

            // A zero side would make the ratio below divide by zero, so such bitmaps are returned
            // as they are, unscaled.
            if (bmp.Width == 0 || bmp.Height == 0)
            {
                return bmp;
            }

            SizeF scaleSize;
            if (bmp.Width > bmp.Height)
            {
                var scale = (float)bmp.Width / (float)bmp.Height;
                scaleSize = new SizeF((float)(thumbnailSize * scale), (float)thumbnailSize);
            }
            else
            {
                var scale = (float)bmp.Height / (float)bmp.Width;
                scaleSize = new SizeF((float)thumbnailSize, (float)(thumbnailSize * scale));
            }

            // The float sizes are truncated by the int casts, and filter=false selects
            // nearest-neighbour sampling rather than bilinear smoothing.
            Bitmap scaledView = Bitmap.CreateScaledBitmap(bmp, (int)scaleSize.Width, (int)scaleSize.Height, false);

            return scaledView;
        }

        public override void AddEntityTextureToLoadList(int objectId, string strTexturePath)
        {
            NativeMethods.AddEntityTextureToLoadList(objectId, strTexturePath);
        }


        public void ChangeRender(RenderMode mode)
        {
            this.RenderMode = mode;
        }

        /// <summary>
        /// Renders the editable object's text into a bitmap and hands its pixels to the base
        /// label-texture call; the four lines that copy pixels are the same as in
        /// CreateEntityMarkerTexture.
        /// </summary>
        public override void CreateEntityLabelTexture(IntPtr context, bool createTextureFromHtml = false)
        {
            MarkupObjectStruct obj = MarkupController.GetEditableObjectStruct(context);
            // Only Text2d objects get a label texture; any other type leaves without creating one.
            if (obj.Type != EntityType.Text2d)
            {
                return;
            }

            var text = String.Empty;
            text = MarkupController.GetEditableObjectText(context);

            Bitmap bmp = DrawTextToBitmap(text, obj);
            int w = bmp.Width;
            int h = bmp.Height;
            // The byte count assumes 4 bytes per pixel, which matches the Argb8888 bitmap
            // DrawTextToBitmap creates, e.g. a 128x32 texture needs 16384 bytes.
            int size = w * h * 4;
            ByteBuffer buffer = ByteBuffer.AllocateDirect(size);

            bmp.CopyPixelsToBuffer(buffer);

            byte[] imageData = new byte[size];
            // CopyPixelsToBuffer leaves the buffer position at its end, so without rewinding, Get
            // would read from the end instead of from the first pixel.
            buffer.Rewind();
            buffer.Get(imageData);

            // 4 bytes x 8 = 32.
            int bitsPerPixel = 32;
            // Width, height and bits per pixel go with the bytes so the receiver can interpret the
            // row layout.
            base.CreateEditableObjectLebelTexture(context, imageData, w, h, bitsPerPixel);
        }

        /// <summary>
        /// Same text rendering as the label path, but the pixels go to the base marker-texture
        /// call; again only Text2d objects are handled.
        /// </summary>
        public override void CreateEntityMarkerTexture(IntPtr context)
        {
            MarkupObjectStruct obj = MarkupController.GetEditableObjectStruct(context);
            if (obj.Type != EntityType.Text2d)
            {
                return;
            }

            string strText = string.Empty;
            strText = MarkupController.GetEditableObjectText(context);

            Bitmap bmpBackbuffer = DrawTextToBitmap(strText, obj);
            int w = bmpBackbuffer.Width;
            int h = bmpBackbuffer.Height;

            int size = w * h * 4;
            ByteBuffer buffer = ByteBuffer.AllocateDirect(size);

            bmpBackbuffer.CopyPixelsToBuffer(buffer);

            byte[] imageData = new byte[size];
            buffer.Rewind();
            buffer.Get(imageData);

            int bitsPerPixel = 32;
            base.CreateEditableObjectMarkerTexture(context, imageData, w, h, bitsPerPixel);
        }

        public void CreateTextures()
        {
            // SynchronizationContext.Send runs the delegate on the application's main context and
            // blocks the caller until it finishes, so every texture is registered when
            // CreateTextures returns.
            Android.App.Application.SynchronizationContext.Send(delegate
                {
                    // The position of each name in this array decides its native texture key (see
                    // the key calculation below), so reordering or inserting entries changes which
                    // key each image gets.
                    var texturenames = new string[]
                    {
                        "handle-red.png",
                        "handle-orange.png",
                        "handle-yello.png",
                        "handle-green.png",
                        "handle-cyan.png",
                        "handle-blue.png",
                        "handle-magenta.png",
                        "handle-gray.png",
                        "handle-white.png",
                        "handle-hypermark.png",
                        "handle-place-redpin.png",
                        "handle-place-bluepin.png",
                        "handle-select-64.png",
                        "handle-remove.png",
                        "handle-place-red.png",
                        "handle-property.png",
                        "handle-target.png",
                        "handle-links.png",
                        "handle-finish.png",
                        "gps-horiz-error.png",
                        "gps-red.png",
                        "handle-text.png"
                    };

                    for (int i = 0; i < texturenames.Length; ++i)
                    {
                        // Each image is read from the app's Textures asset folder.
                        Stream imageStream = Android.App.Application.Context.Assets.Open("Textures/" + texturenames[i]);
                        Bitmap texture;


                        var options = new Android.Graphics.BitmapFactory.Options();
                        // InScaled=false stops the decoder from resizing for screen density, and
                        // InSampleSize=1 disables subsampling, so the texture keeps the file's
                        // pixel size.
                        options.InSampleSize = 1;
                        options.InScaled = false;

                        texture = Android.Graphics.BitmapFactory.DecodeStream(imageStream, null, options);

                        int nTextureWidth = texture.Width;
                        int nTextureHeight = texture.Height;
                        // Assumes 4 bytes per pixel, as for the label bitmaps.
                        int imageSize = nTextureWidth * nTextureHeight * 4;

                        ByteBuffer buffer = ByteBuffer.AllocateDirect(imageSize);
                        texture.CopyPixelsToBuffer(buffer);

                        byte[] imageData = new byte[imageSize];
                        // Rewind for the same reason as in CreateEntityLabelTexture: the copy
                        // advances the buffer position.
                        buffer.Rewind();
                        buffer.Get(imageData);

                        // Keys start at 1; indices 0–12 map to keys 1–13, and from index 13 on, 6
                        // is added, so "handle-remove.png" (index 13) gets key 20 and
                        // "handle-text.png" (index 21) gets key 28, leaving keys 14–19 unused by
                        // this list.
                        int key = i + 1;
                        if (key > 13)
                        {
                            key += 6;
                        }

                        int bitsPerPixel = 32;
                        // The pixel bytes, their length, the size and the bit depth are registered
                        // with the native layer under the computed key.
                        NativeMethods.CreateTexture(key, imageData, imageData.Length, nTextureWidth, nTextureHeight, bitsPerPixel);
                    }
                }, null);
        }

        /// <summary>
        /// Recomputes the folder the constructor passed to NativeMethods.SetDocumentsDirPath.
        /// </summary>
        public override string GetPathToDocumentsDirectory()
        {
            var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            path = System.IO.Path.Combine(path, "TurboViewer");
            return path;
        }

        public override string GetPathToTempDirectory(bool bclearcontent = true)
        {
            // Returns the application's private cache directory.
            return Android.App.Application.Context.CacheDir.AbsolutePath;
        }

        public override void InvokeInMainThread(Action action)
        {
            // Hands the action to the MvvmCross main-thread dispatcher, so it runs on the UI
            // thread rather than the caller's thread.
            MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(action);
        }

        public override void LoadEntityTextures()
        {
        }
        
        public override void LoadMaterialTextures()
        {
        }

        public override int LoadTextureAndGetId(string filePath)
        {
            // The result is 0 whatever filePath is, empty or not.
            if (string.IsNullOrEmpty(filePath))
            {
                return 0;
            }
            return 0;
        }

        public int SelectLayout(int index)
        {
            // Delegates to the two-argument overload with true as its second argument.
            return this.SelectLayout(index, true);
        }

        /// <summary>
        /// Draws the text centred on a transparent power-of-two bitmap, optionally over a rounded
        /// background filled with the object's fill colour and alpha; the text itself uses the
        /// object's line colour.
        /// </summary>
        private Bitmap DrawTextToBitmap(string text, MarkupObjectStruct obj)
        {
            // Size 15 and anti-aliasing are set before measuring, because the bounds and font
            // metrics below depend on the paint's text size; the red colour is replaced by the
            // line colour before any drawing.
            Paint paint = new Android.Text.TextPaint();
            paint.AntiAlias = true;
            paint.TextSize = 15;
            paint.SetARGB(255, 255, 0, 0);

            Android.Graphics.Rect bounds = new Android.Graphics.Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);

            Android.Graphics.Paint.FontMetrics fm = paint.GetFontMetrics();

            // Horizontal padding adds 18 pixels to the measured text width.
            int w = bounds.Width() + 2 + 2 + 2 + 2 + 10;
            // Ascent is negative, so Descent - Ascent is the full line height; Leading and 4
            // pixels of padding are added to it.
            var h = (int)(fm.Descent - fm.Ascent + fm.Leading + 2 + 2);

            int texWidth = w, texHeight = h;

            // Doubles from 8 to the smallest power of two at or above the width, capped at 2048;
            // e.g. a width of 70 gives 8, 16, 32, 64, 128, so 128, and a width of 5 stays 8.
            // Widths above 2048 still end at 2048.
            int i = 8;
            while (i < texWidth)
            {
                i = i << 1;
                if (i >= 2048)
                {
                    break;
                }
            }
            texWidth = i;

            // Same power-of-two rounding for the height, e.g. 20 becomes 32.
            i = 8;
            while (i < texHeight)
            {
                i = i << 1;
                if (i >= 2048)
                {
                    break;
                }
            }
            texHeight = i;

            RectangleF textureRect = new RectangleF(0f, 0f, (float)texWidth, (float)texHeight);

            // Left offset that centres the measured text inside the widened texture.
            int posx = (texWidth - bounds.Width()) / 2;

            Bitmap bmpDrawingArea = Bitmap.CreateBitmap(texWidth, texHeight, Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(bmpDrawingArea);

            // The bitmap is cleared to fully transparent (alpha 0), so only the background and the
            // glyphs are visible.
            canvas.DrawColor(Android.Graphics.Color.Argb(0, 255, 255, 255));

            // The background starts 9 pixels left of the text and is w by h in size.
            RectangleF rectBack = new RectangleF((float)(posx - 2 - 2 - 5), (float)(texHeight - (bounds.Height() + 2 + 2)), (float)w, (float)h);

            int r = obj.Properties.LineColorR;
            int g = obj.Properties.LineColorG;
            int b = obj.Properties.LineColorB;

            int r1 = obj.Properties.FillColorR;
            int g1 = obj.Properties.FillColorG;
            int b1 = obj.Properties.FillColorB;
            float fAlpha = obj.Properties.FillAlpha;
            // FillAlpha is scaled to a 0–255 byte value, e.g. 0.5 becomes 127 after truncation.
            float fFloatAlpha = fAlpha * 255;
            int a = (int)fFloatAlpha;

            // Text colour comes from the line colour at full opacity.
            paint.SetARGB(255, r, g, b);
            paint.AntiAlias = true;

            // The rounded background is drawn only when the fill pattern index is non-zero; with
            // index 0 the text has no background.
            if (obj.Properties.FillPatternIndex != 0)
            {
                // The corner radius is a quarter of the background height.
                float flRadius = rectBack.Height / 4.0f;
                Paint paint1 = new Paint();
                // The background rect is pinned to the top edge (y from 0 to its height), not to
                // rectBack's vertical offset.
                Android.Graphics.RectF rectBackf = new Android.Graphics.RectF(rectBack.Left, 0, rectBack.Left + rectBack.Width, rectBack.Height);

                paint1.Color = Android.Graphics.Color.Argb(a, r1, g1, b1);

                canvas.DrawRoundRect(rectBackf, flRadius, flRadius, paint1);

                paint1.Color = Android.Graphics.Color.Argb(a, r1, g1, b1);
            }

            paint.TextAlign = Android.Graphics.Paint.Align.Center;

            // The canvas matrix is reset to identity, so the translate below is the only transform
            // in effect.
            canvas.Matrix = new Android.Graphics.Matrix();

            // Moves the origin to just above the vertical centre, which becomes the text baseline.
            canvas.Translate(0, (float)texHeight / 2 - 2);

            rectBack.Y = 1;

            // With centre alignment, x = texWidth/2 centres the string horizontally on the
            // texture.
            canvas.DrawText(text, (float)texWidth / 2, 0, paint);

            return bmpDrawingArea;
        }

        #region Explicit interface methods

        // IDrawingController
        bool IDrawingController.ExportMarkupScenetoDwg(IntPtr context, string path)
        {
            // Each member in this region is an explicit IDrawingController implementation that
            // only forwards to the same-named base member, so these members are reachable only
            // through the interface and behave exactly like the base.
            return base.ExportMarkupScenetoDwg(context, path);
        }

        void IDrawingController.SelectView(int index)
        {
            base.SelectView(index);
        }

        void IDrawingController.SetStandardView(StandardView view)
        {
            base.SetStandardView(view);
        }

        bool IDrawingController.IsMarkupVisible()
        {
            return base.IsMarkupVisible();
        }

        void IDrawingController.SetMarkupVisible(bool visible)
        {
            base.SetMarkupVisible(visible);
        }

        void IDrawingController.SetMarkupTextScale(int scale)
        {
            base.SetMarkupTextScale(scale);
        }

        void IDrawingController.SetBackgroundColor(DrawingBackgroundColor color)
        {
            base.SetBackgroundColor(color);
        }

        void IDrawingController.SaveScene()
        {
            base.SaveScene();
        }

        void IDrawingController.SetGLNavigatorType(int navigatorType)
        {
            base.SetGLNavigatorType(navigatorType);
        }

        System.Threading.Tasks.Task IDrawingController.LoadFile(IFile file, IFile embeddedFile, Action onLoaded)
        {
            // Returns the base task directly, so awaiting it through the interface waits for the
            // base load.
            return base.LoadFile(file, embeddedFile, onLoaded);
        }

        bool IDrawingController.CloseFile()
        {
            return base.CloseFile();
        }

        void IDrawingController.UnloadFile()
        {
            base.UnloadFile();
        }

        bool IDrawingController.IsLoaded(string path)
        {
            return base.IsLoaded(path);
        }

        void IDrawingController.SetActiveTool(int tool, IntPtr context)
        {
            base.SetActiveTool(tool, context);
        }

        bool IDrawingController.SetEditableText(String text)
        {
            return base.SetEditableText(text);
        }

        bool IDrawingController.SetEditableDescription(String description)
        {
            return base.SetEditableDescription(description);
        }

        void IDrawingController.SetLoopTool(int tool)
        {
            base.SetLoopTool(tool);
        }

        String IDrawingController.GetEditableText()
        {
            return base.GetEditableText();
        }

        String IDrawingController.GetEditableDescription()
        {
            return base.GetEditableDescription();
        }

        int IDrawingController.GetLoopTool()
        {
            return base.GetLoopTool();
        }

        void IDrawingController.Redraw()
        {
            base.Redraw();
        }

        bool IDrawingController.SelectedEntityFinishEditing(bool apply)
        {
            return base.SelectedEntityFinishEditing(apply);
        }

        void IDrawingController.SelectedEntityDelete()
        {
            base.SelectedEntityDelete();
        }

        void IDrawingController.Undo()
        {
            base.Undo();
        }

        void IDrawingController.Redo()
        {
            base.Redo();
        }

        bool IDrawingController.LoadMarkupScene(bool reload)
        {
            return base.LoadMarkupScene(reload);
        }

        void IDrawingController.LoadPunchlistData()
        {
            base.LoadPunchlistData();
        }

        void IDrawingController.UpdateEntityLabelTextures(bool force)
        {
            base.UpdateEntityLabelTextures(force);
        }

        Tuple<int, List<CMarkupAttachedResource>> IDrawingController.GetAllMarkupResources(string path)
        {
            return base.GetAllMarkupResources(path);
        }

        int IDrawingController.GetMissingsCount(int kind)
        {
            return base.GetMissingsCount(kind);
        }

        string IDrawingController.GetMissingName(int kind, int index)
        {
            return base.GetMissingName(kind, index);
        }

        string IDrawingController.CurrentLayoutName
        {
            get { return base.CurrentLayoutName; }
        }

        bool IDrawingController.GetProgress(ref float progress, ref ProgressState state)
        {
            // The interface takes ref but the base takes out, so whatever values the caller passes
            // in are ignored and overwritten by the base.
            return base.GetProgress(out progress, out state);
        }

        void IDrawingController.ZoomExtents()
        {
            base.ZoomExtents();
        }

        void IDrawingController.SetViewSize(int width, int height)
        {
            base.SetViewSize(width, height);
        }

        bool IDrawingController.DeleteWarning
        {
            // Settings properties in this region read and write the base property directly; no
            // value is cached or checked here.
            get
            {
                return base.DeleteWarning;
            }
            set
            {
                base.DeleteWarning = value;
            }
        }

        bool IDrawingController.LowMemoryWarning
        {
            get
            {
                return base.LowMemoryWarning;
            }
            set
            {
                base.LowMemoryWarning = value;
            }
        }

        bool IDrawingController.WebConvertingWarning
        {
            get
            {
                return base.WebConvertingWarning;
            }
            set
            {
                base.WebConvertingWarning = value;
            }
        }

        bool IDrawingController.NavigationAuto2D3D
        {
            get
            {
                return base.NavigationAuto2D3D;
            }
            set
            {
                base.NavigationAuto2D3D = value;
            }
        }

        bool IDrawingController.NavigationFreeTransform
        {
            get
            {
                return base.NavigationFreeTransform;
            }
            set
            {
                base.NavigationFreeTransform = value;
            }
        }

        bool IDrawingController.InertialTransform
        {
            get
            {
                return base.InertialTransform;
            }
            set
            {
                base.InertialTransform = value;
            }
        }

        bool IDrawingController.ReuseGpsMatrix
        {
            get
            {
                return base.ReuseGpsMatrix;
            }
            set
            {
                base.ReuseGpsMatrix = value;
            }
        }

        bool IDrawingController.IsCurrentSpace3D { get { return base.IsCurrentSpace3D; } }

        System.Collections.ObjectModel.ReadOnlyCollection<LayerInfo> IDrawingController.Layers
        {
            get
            {
                return base.Layers;
            }
        }

        /// <summary>
        /// Exposes the base markup controller instance itself, not a wrapper.
        /// </summary>
        MarkUpController IDrawingController.MarkupController
        {
            get
            {
                return base.MarkupController;
            }
        }

        ObjectPropertyStruct IDrawingController.EditableProperties
        {
            get
            {
                return base.EditableProperties;
            }
            set
            {
                base.EditableProperties = value;
            }
        }

        RenderMode IDrawingController.RenderMode
        {
            get
            {
                return base.RenderMode;
            }
            set
            {
                base.RenderMode = value;
            }
        }

        bool IDrawingController.IsPerspectiveRenderingEnabled
        {
            get
            {
                return base.IsPerspectiveRenderingEnabled;
            }
            set
            {
                base.IsPerspectiveRenderingEnabled = value;
            }
        }

        double IDrawingController.LensLength
        {
            get
            {
                return base.LensLength;
            }
            set
            {
                base.LensLength = value;
            }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.Views
        {
            get
            {
                return base.Views;
            }
        }

        float IDrawingController.AlphaFrameFactor
        {
            get
            {
                return base.AlphaFrameFactor;
            }
            set
            {
                base.AlphaFrameFactor = value;
            }
        }

        float IDrawingController.AlphaBodyFactor
        {
            get
            {
                return base.AlphaBodyFactor;
            }
            set
            {
                base.AlphaBodyFactor = value;
            }
        }

        float IDrawingController.Lightness
        {
            get
            {
                return base.Lightness;
            }
            set
            {
                base.Lightness = value;
            }
        }

        bool IDrawingController.UseMaterials
        {
            get
            {
                return base.UseMaterials;
            }
            set
            {
                base.UseMaterials = value;
            }
        }

        bool IDrawingController.IsQualityRenderEnabled
        {
            get
            {
                return base.IsQualityRenderEnabled;
            }
            set
            {
                base.IsQualityRenderEnabled = value;
            }
        }

        bool IDrawingController.IsGrayscaleEnabled
        {
            get
            {
                return base.IsGrayscaleEnabled;
            }
            set
            {
                base.IsGrayscaleEnabled = value;
            }
        }

        bool IDrawingController.UseStandardLights
        {
            get
            {
                return base.UseStandardLights;
            }
            set
            {
                base.UseStandardLights = value;
            }
        }

        bool IDrawingController.FillTrueTypeFonts
        {
            get
            {
                return base.FillTrueTypeFonts;
            }
            set
            {
                base.FillTrueTypeFonts = value;
            }
        }

        bool IDrawingController.ForceUseAlternateFont
        {
            get
            {
                return base.ForceUseAlternateFont;
            }
            set
            {
                base.ForceUseAlternateFont = value;
            }
        }

        string IDrawingController.AlternateFontFileName
        {
            get
            {
                return base.AlternateFontFileName;
            }
            set
            {
                base.AlternateFontFileName = value;
            }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.Layouts
        {
            get
            {
                return base.Layouts;
            }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.UnitsFormats
        {
            get { return base.UnitsFormats; }
        }

        IFile IDrawingController.LoadedFile
        {
            get
            {
                return base.LoadedFile;
            }
            set
            {
                base.LoadedFile = value;
            }
        }

        IFile IDrawingController.EmbeddedFile
        {
            get
            {
                return base.EmbeddedFile;
            }
            set
            {
                base.EmbeddedFile = value;
            }
        }

        MotionManager IDrawingController.DeviceMotionManager
        {
            get
            {
                return base.DeviceMotionManager;
            }
        }

        bool IDrawingController.IsFileReloaded
        {
            get { return base.IsFileReloaded; }
        }

        bool IDrawingController.IsFirstDrawingOfScene
        {
            get
            {
                return base.IsFirstDrawingOfScene;
            }
        }

        bool IDrawingController.IsOpenGlViewInitialized
        {
            get
            {
                return base.IsOpenGlViewInitialized;
            }
            set
            {
                base.IsOpenGlViewInitialized = value;
            }
        }

        bool IDrawingController.IsLoadingFile
        {
            get
            {
                return base.IsLoadingFile;
            }
        }

        bool IDrawingController.IsFileLoaded
        {
            get
            {
                return base.IsFileLoaded;
            }
        }

        ObjectPropertyStruct IDrawingController.EditableDefaultProperties
        {
            get
            {
                return base.EditableDefaultProperties;
            }
            set
            {
                base.EditableDefaultProperties = value;
            }
        }

        GLDrawFlags IDrawingController.GlDrawFlags
        {
            get
            {
                return base.GlDrawFlags;
            }
            set
            {
                base.GlDrawFlags = value;
            }
        }

        bool IDrawingController.IsRendering
        {
            get { return base.IsRendering; }
            set { base.IsRendering = value; }
        }

        /// <summary>
        /// Event accessors attach and detach handlers on the base event, so subscribers through the
        /// interface are raised by the base class.
        /// </summary>
        event EventHandler IDrawingController.FileBodyVectorizationComplete
        {
            add
            {
                base.FileBodyVectorizationComplete += value;
            }
            remove
            {
                base.FileBodyVectorizationComplete -= value;
            }
        }

        event EventHandler IDrawingController.FileBodyVectorizationStarted
        {
            add
            {
                base.FileBodyVectorizationStarted += value;
            }
            remove
            {
                base.FileBodyVectorizationStarted -= value;
            }
        }

        event EventHandler IDrawingController.FileBodyVectorizationFailed
        {
            add
            {
                base.FileBodyVectorizationFailed += value;
            }
            remove
            {
                base.FileBodyVectorizationFailed -= value;
            }
        }

        event EventHandler IDrawingController.FileBodyVectorizationAborted
        {
            add
            {
                base.FileBodyVectorizationAborted += value;
            }
            remove
            {
                base.FileBodyVectorizationAborted -= value;
            }
        }

        event EventHandler IDrawingController.FileLoadingComplete
        {
            add
            {
                base.FileLoadingComplete += value;
            }
            remove
            {
                base.FileLoadingComplete -= value;
            }
        }

        event EventHandler IDrawingController.FileLoadingFailed
        {
            add
            {
                base.FileLoadingFailed += value;
            }
            remove
            {
                base.FileLoadingFailed -= value;
            }
        }

        event EventHandler IDrawingController.FileLoadingAborted
        {
            add
            {
                base.FileLoadingAborted += value;
            }
            remove
            {
                base.FileLoadingAborted -= value;
            }
        }

        event EventHandler IDrawingController.FileLoadingStarted
        {
            add
            {
                base.FileLoadingStarted += value;
            }
            remove
            {
                base.FileLoadingStarted -= value;
            }
        }

        /// <summary>
        /// NeedRedraw subscriptions go to the base event like the file events above.
        /// </summary>
        event EventHandler IDrawingController.NeedRedraw
        {
            add
            {
                base.NeedRedraw += value;
            }
            remove
            {
                base.NeedRedraw -= value;
            }
        }

        // IDrawingController
        bool IDrawingController.HitFocusRect(float x, float y)
        {
            // Hit testing and entity selection take screen coordinates and return the base result
            // unchanged.
            return base.HitFocusRect(x, y);
        }

        bool IDrawingController.SelectEntity(float x, float y, int mode)
        {
            return base.SelectEntity(x, y, mode);
        }

        void IDrawingController.Render()
        {
            base.Render();
        }

        void IDrawingController.GetBackgroundColor(ref int red, ref int green, ref int blue)
        {
            // As with GetProgress, ref arguments are passed as out, so the base assigns all three
            // colour components.
            base.GetBackgroundColor(out red, out green, out blue);
        }

        void IDrawingController.GetSceneExtentsScale(ref double scaleX, ref double scaleY)
        {
            // Both scale values are overwritten by the base; the values passed in are not used.
            base.GetSceneExtentsScale(out scaleX, out scaleY);
        }

        int IDrawingController.GetBackgroundAlpha()
        {
            return base.GetBackgroundAlpha();
        }

        void IDrawingController.GetBackingSize(ref float width, ref float height)
        {
            // The backing size is produced by the base through out parameters.
            base.GetBackingSize(out width, out height);
        }

        int IDrawingController.GetToolStatus()
        {
            return base.GetToolStatus();
        }

        // IDrawingController
        void IDrawingController.OnTouchInputStarted(IEnumerable<TouchLocation> touches)
        {
            // Touch start, end and change events go to the base in the order the platform delivers
            // them; only the change handler returns the base's result.
            base.OnTouchInputStarted(touches);
        }

        void IDrawingController.OnTouchInputEnded(IEnumerable<TouchLocation> touches)
        {
            base.OnTouchInputEnded(touches);
        }

        bool IDrawingController.OnTouchInputChanged(IEnumerable<TouchLocation> touches)
        {
            return base.OnTouchInputChanged(touches);
        }

        #endregion
    }
}
