/*
 * Connects the native drawing engine to Android. On construction it gives native code the
 * documents folder. It draws text markups and the bundled handle icons into 32-bit pixel arrays
 * and passes them to native texture calls, and it also scales bitmaps for thumbnails and supplies
 * platform paths and main-thread dispatch. Text markups go through DrawTextToBitmap, which sizes a
 * transparent canvas to powers of two; the pixels are then copied through a direct ByteBuffer into
 * a managed array. CreateTextures does all its work inside
 * Application.SynchronizationContext.Send, which blocks the caller until every icon has been
 * handed over. The explicit IDrawingController members forward to the same-named members of this
 * class or its base.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Widget;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Navigation.Indoor;
using System;
using System.Threading;
using Java.Nio;
using Environment = Android.OS.Environment;
using Path = System.IO.Path;

namespace Velrilin.Design.TurboViewer.Drawing
{
	public class DrawingController : DrawingControllerBase, IDrawingController
	{
		public DrawingController(IHardwareMotionManager hardwareMotionManager = null)
			: base(hardwareMotionManager)
		{
			// Native code receives the same folder that GetPathToDocumentsDirectory returns, so if
			// one path changes the other must change with it, or native and managed code will look
			// in different places.
			NativeMethods.SetDocumentsDirPath(Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, "TurboViewer"));
		}

		public Action<string, bool> TakeScreenShot { get; set;}



		#region Methods
		public static void SavePreviewImages(IFile displayedFile, int thumbnailSize)
		{
		}

		/// <summary>
		/// Gets the scale images.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <param name="thumbnailSize">The thumbnail size.</param>
		/// <returns>Bitmap.</returns>
		public static Bitmap GetScaleImages(Bitmap bmp, int thumbnailSize)
		{
			// A null bitmap comes back as null, and a bitmap with a zero-length side is returned
			// unchanged, so the ratio below never divides by zero.
			if (bmp == null)
			{
				return null;
			}

			if (bmp.Width == 0 || bmp.Height == 0)
			{
				return bmp;
			}

			float factor;
			System.Drawing.SizeF max;

			// The shorter side becomes thumbnailSize and the longer side keeps the aspect ratio. A
			// 200x100 bitmap with thumbnailSize 64 gives factor 2 and a 128x64 result; a 100x300
			// one gives factor 3 and 64x192. A square takes the else branch and becomes
			// thumbnailSize on both sides.
			if (bmp.Width > bmp.Height)
			{
				factor = bmp.Width / (float)bmp.Height;
				max = new System.Drawing.SizeF(thumbnailSize * factor, thumbnailSize);
			}
			else
			{
				factor = bmp.Height / (float)bmp.Width;
				max = new System.Drawing.SizeF(thumbnailSize, thumbnailSize * factor);
			}

			// The casts truncate fractional sizes, and a filter value of false means
			// nearest-neighbour sampling instead of bilinear smoothing.
			return Bitmap.CreateScaledBitmap(bmp, (int)max.Width, (int)max.Height, false);
		}

		#endregion

		/// <summary>
		/// This passes the id and path straight to the native loader; nothing is read from disk
		/// here.
		/// </summary>
		public override void AddEntityTextureToLoadList(int objectId, string strTexturePath)
		{
			NativeMethods.AddEntityTextureToLoadList(objectId, strTexturePath);
		}

		/// <summary>
		/// This has the same effect as setting RenderMode through the interface.
		/// </summary>
		public void ChangeRender(RenderMode mode)
		{
			RenderMode = mode;
		}

		public override void CreateEntityLabelTexture(IntPtr context, bool createTextureFromHtml = false)
		{

			// Markups of any type other than Text return before any bitmap is drawn or any native
			// call is made.
			var markup = MarkupController.GetEditableObjectStruct(context);
			// Only create textures for text
			var type = markup.Type;
			if (type != Framework.CommandID.Text)
			{
				return;
			}

			string text = string.Empty;
			text = MarkupController.GetEditableObjectText(context);

			Bitmap bm = DrawTextToBitmap(text, markup);

			// The size counts 4 bytes per pixel, which matches the Argb8888 bitmap from
			// DrawTextToBitmap. CopyPixelsToBuffer moves the buffer position to the end, so Rewind
			// must come before Get, or the read would start past the data.
			int w = bm.Width;
			int h = bm.Height;
			int size = w * h * 4;
			ByteBuffer buf = ByteBuffer.AllocateDirect(size);
			bm.CopyPixelsToBuffer(buf);
			byte[] bytes = new byte[size];
			buf.Rewind();
			buf.Get(bytes);
			int bpp = 32; // Bit per pixel
			// The 32 bits per pixel given here must stay in step with the 4-bytes-per-pixel size
			// used for the copy.
			CreateEditableObjectLebelTexture(context, bytes, w, h, bpp);
		}

		/// <summary>
		/// This follows the same Text-only check and pixel copy as the label path, but the bytes go
		/// to the marker texture instead.
		/// </summary>
		public override void CreateEntityMarkerTexture(IntPtr context)
		{
			var markup = MarkupController.GetEditableObjectStruct(context);
			// Only create textures for text
			var type = markup.Type;
			if (type != Framework.CommandID.Text)
			{
				return;
			}

			string text = string.Empty;
			text = MarkupController.GetEditableObjectText(context);

			Bitmap bm = DrawTextToBitmap(text, markup);

			int w = bm.Width;
			int h = bm.Height;
			int size = w * h * 4;
			ByteBuffer buf = ByteBuffer.AllocateDirect(size);
			bm.CopyPixelsToBuffer(buf);
			byte[] bytes = new byte[size];
			buf.Rewind();
			buf.Get(bytes);
			int bpp = 32; // Bit per pixel
			CreateEditableObjectMarkerTexture(context, bytes, w, h, bpp);
		}

		public void CreateTextures()
		{
			// Send runs the delegate on the application's synchronization context and does not
			// return until every asset has been decoded and passed to native code.
			Application.SynchronizationContext.Send(delegate
			                                        {
                // The position of each name in this array sets its native texture id, so inserting
                // or reordering names shifts the ids of every later entry. Each name must match a
                // file under the Textures asset folder.
                string[] textureNames = {
                                  "handle-red.png", "handle-orange.png", "handle-yello.png", "handle-green.png",
                                  "handle-cyan.png", "handle-blue.png", "handle-magenta.png", "handle-gray.png", "handle-white.png", "handle-hypermark.png", "handle-place-redpin.png", "handle-place-bluepin.png",
                                  "handle-select-64.png", "handle-remove.png",
                                  "handle-place-red.png", "handle-property.png", "handle-target.png", "handle-links.png", "handle-finish.png",
                                  "gps-horiz-error.png", "gps-red.png", "handle-text.png"
                                      };
                for (int i = 0; i < textureNames.Length; i++)
                {              
                    var assetfile = Application.Context.Assets.Open("Textures/" + textureNames[i], Android.Content.Res.Access.Streaming);
		    // InScaled false keeps the asset at its stored pixel size instead of rescaling it for
		    // screen density, and InSampleSize 1 decodes at full resolution, so w and h are the
		    // file's real dimensions.
		    var options = new BitmapFactory.Options
		    {
			InSampleSize = 1,
			InScaled = false
		    };
                    var img = BitmapFactory.DecodeStream(assetfile, null, options);


                    int w = img.Width;
                    int h = img.Height;
                    // The size counts 4 bytes per pixel to match the 32 bpp passed below, and
                    // Rewind is needed for the same reason as in the markup textures.
                    int size = w * h * 4;
                    ByteBuffer buf = ByteBuffer.AllocateDirect(size);
                    img.CopyPixelsToBuffer(buf);
                    byte[] bytes = new byte[size];
                    buf.Rewind();
                    buf.Get(bytes);
                    int bpp = 32; // Bit per pixel
                    // Ids count up from 1, but from the fourteenth entry onward 6 is added. Index
                    // 12 gives 13, index 13 gives 14 and then 20, and the last of the 22 entries,
                    // index 21, gives 28, so ids 14 to 19 are never created here.
                    int mapID = i + 1;
                    if (mapID > 13)
                    {
                        mapID += 6;
                    }
                    NativeMethods.CreateTexture(mapID, bytes, bytes.Length, w, h, bpp);
                }
           }, null);
			
		}

		public override string GetPathToDocumentsDirectory()
		{
			// This must match the folder passed to native code in the constructor.
			return Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, "TurboViewer");
		}

		public override string GetPathToTempDirectory(bool bclearcontent = true)
		{
			return Application.Context.CacheDir.AbsolutePath;
		}

		public override void InvokeInMainThread(Action action)
		{
			// The action is handed to the MvvmCross main-thread dispatcher registered as a
			// singleton, so this only works after that dispatcher has been set up.
			Cirrious.CrossCore.Core.MvxSingleton<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(action);
		}

		public override void LoadEntityTextures()
		{
		}

		public override void LoadMaterialTextures()
		{
		}

		public override int LoadTextureAndGetId(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return 0;
			}

			return 0;
		}

		public int SelectLayout(int index)
		{
			// This overload always passes true as the second argument to the two-argument
			// SelectLayout.
			return SelectLayout(index, true);
		}

		#region Helper
		/// <summary>
		/// Draws one line of markup text centred on a transparent bitmap whose sides are powers of
		/// two, with an optional rounded fill behind it, ready to be uploaded as a native texture.
		/// </summary>
		private Bitmap DrawTextToBitmap(string text, MarkupObjectStruct obj)
		{
			// Set up paints
			Paint textPaint = new TextPaint();
			textPaint.AntiAlias = true;
			// The text bounds and font metrics below are measured at size 15. The red set here is
			// replaced by the markup's line colour before drawing, and colour has no effect on the
			// measurements.
			textPaint.TextSize = 15f;
			textPaint.SetARGB(0xff, 0xff, 0x00, 0x00);


			// get bounds
			Rect textBounds = new Rect();
			textPaint.GetTextBounds(text, 0, text.Length, textBounds);

			Paint.FontMetrics fontMetrics = textPaint.GetFontMetrics();

			const int pixelsize = 2;
			// The width pads the measured text with four 2-pixel borders plus 10, so text 50
			// pixels wide gives 68. The height is the font's line height (descent minus the
			// negative ascent, plus leading) plus two borders.
			int mw = textBounds.Width() + pixelsize + pixelsize + pixelsize + pixelsize + 10;//10 increase the width of text rect
			int mh = (int)(fontMetrics.Descent - fontMetrics.Ascent + fontMetrics.Leading + pixelsize + pixelsize);

			int textureWidth = mw;
			int textureHeight = mh;

			// Each side is rounded up to a power of two, starting at 8 and doubling. A width of 68
			// becomes 128 and a width of 3 stays 8. The loop stops as soon as it reaches 2048, so
			// any larger width is capped at 2048.
			int roundedWidth = 8;

			while (roundedWidth < textureWidth)
			{
				roundedWidth <<= 1;
				if (roundedWidth >= 2048)
				{
					break;
				}
			}

			textureWidth = roundedWidth;

			// The height is rounded the same way; for example, a line height of 22 becomes 32.
			int roundedHeight = 8;

			while (roundedHeight < textureHeight)
			{
				roundedHeight <<= 1;
				if (roundedHeight >= 2048)
				{
					break;
				}
			}

			textureHeight = roundedHeight;

			// This is the left offset that centres the measured text: a 128-wide texture and
			// 50-wide text give 39.
			int lX = (textureWidth - textBounds.Width()) / 2;

			// create rasters
			Bitmap bitmap = Bitmap.CreateBitmap(textureWidth, textureHeight, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas(bitmap);
			// Clearing to fully transparent leaves every pixel outside the text and fill invisible
			// when the texture is blended.
			canvas.DrawColor(Color.Argb(0, 0xff, 0xff, 0xff));

			// The background box starts 9 pixels left of the centred text and uses the padded
			// width and height: lX 39 with mw 68 spans x from 30 to 98.
			System.Drawing.RectangleF finalRect = new System.Drawing.RectangleF((lX - 2 - pixelsize - 5), textureHeight - (textBounds.Height() + pixelsize + pixelsize), (float)mw, (float)mh);

			int r = obj.Properties.LineColorR;
			int g = obj.Properties.LineColorG;
			int b = obj.Properties.LineColorB;
			int r2 = obj.Properties.FillColorR;
			int g2 = obj.Properties.FillColorG;
			int b2 = obj.Properties.FillColorB;
			// FillAlpha is scaled to the 0–255 range and truncated, so 0.5 gives 127.
			int alpha = (int)(obj.Properties.FillAlpha * 255);
			textPaint.SetARGB(0xff, r, g, b); // text color
			textPaint.AntiAlias = true; //use anti aliasing

			// The rounded fill is drawn in the markup's fill colour only when a fill pattern is
			// set. It starts at the top row, and its corner radius is a quarter of the box height.
			if (obj.Properties.FillPatternIndex != 0)
			{
				float cornerRadius = finalRect.Height / 4;
				Paint paintbg = new Paint();

				RectF rFill = new RectF(finalRect.Left, 0, finalRect.Left + finalRect.Width, finalRect.Height);
				paintbg.Color = Color.Argb(alpha, r2, g2, b2);
				canvas.DrawRoundRect(rFill, cornerRadius, cornerRadius, paintbg);
				paintbg.Color = Color.Argb(alpha, r2, g2, b2);
			}
			// draw text
			textPaint.TextAlign = Paint.Align.Center;

			// Resetting to identity before translating puts y 0 at the vertical middle minus 2
			// pixels. The text baseline sits there, and with centre alignment the text is centred
			// on textureWidth / 2.
			canvas.Matrix = new Matrix();
			canvas.Translate(0, textureHeight / 2 - pixelsize);

			finalRect.Y = 1;

			canvas.DrawText(text, textureWidth / 2, 0, textPaint);

			return bitmap;
		}
		#endregion

		/// <summary>
		/// Each explicit IDrawingController member from here on forwards to the member of the same
		/// name. These event accessors attach handlers to, and detach them from, those events, so
		/// subscribing through the interface is the same as subscribing on the class.
		/// </summary>
		event EventHandler IDrawingController.FileBodyVectorizationComplete
		{
			add
			{
				FileBodyVectorizationComplete += value;
			}
			remove
			{
				FileBodyVectorizationComplete -= value;
			}
		}

		event EventHandler IDrawingController.FileBodyVectorizationStarted
		{
			add
			{
				FileBodyVectorizationStarted += value;
			}
			remove
			{
				FileBodyVectorizationStarted -= value;
			}
		}

		event EventHandler IDrawingController.FileBodyVectorizationFailed
		{
			add
			{
				FileBodyVectorizationFailed += value;
			}
			remove
			{
				FileBodyVectorizationFailed -= value;
			}
		}

		event EventHandler IDrawingController.FileBodyVectorizationAborted
		{
			add
			{
				FileBodyVectorizationAborted += value;
			}
			remove
			{
				FileBodyVectorizationAborted -= value;
			}
		}

		event EventHandler IDrawingController.FileLoadingComplete
		{
			add
			{
				FileLoadingComplete += value;
			}
			remove
			{
				FileLoadingComplete -= value;
			}
		}

		event EventHandler IDrawingController.FileLoadingFailed
		{
			add
			{
				FileLoadingFailed += value;
			}
			remove
			{
				FileLoadingFailed -= value;
			}
		}

		event EventHandler IDrawingController.FileLoadingAborted
		{
			add
			{
				FileLoadingAborted += value;
			}
			remove
			{
				FileLoadingAborted -= value;
			}
		}

		event EventHandler IDrawingController.FileLoadingStarted
		{
			add
			{
				FileLoadingStarted += value;
			}
			remove
			{
				FileLoadingStarted -= value;
			}
		}

		event EventHandler IDrawingController.NeedRedraw
		{
			add
			{
				NeedRedraw += value;
			}
			remove
			{
				NeedRedraw -= value;
			}
		}

		string IDrawingController.CurrentLayoutName
		{
			get
			{
				return CurrentLayoutName;
			}
		}

		bool IDrawingController.DeleteWarning
		{
			get
			{
				return DeleteWarning;
			}
			set
			{
				DeleteWarning = value;
			}
		}

		bool IDrawingController.LowMemoryWarning
		{
			get
			{
				return LowMemoryWarning;
			}
			set
			{
				LowMemoryWarning = value;
			}
		}

		bool IDrawingController.WebConvertingWarning
		{
			get
			{
				return WebConvertingWarning;
			}
			set
			{
				WebConvertingWarning = value;
			}
		}

		bool IDrawingController.NavigationAuto2D3D
		{
			get
			{
				return NavigationAuto2D3D;
			}
			set
			{
				NavigationAuto2D3D = value;
			}
		}

		bool IDrawingController.NavigationFreeTransform
		{
			get
			{
				return NavigationFreeTransform;
			}
			set
			{
				NavigationFreeTransform = value;
			}
		}

		bool IDrawingController.InertialTransform
		{
			get
			{
				return InertialTransform;
			}
			set
			{
				InertialTransform = value;
			}
		}

		bool IDrawingController.ReuseGpsMatrix
		{
			get
			{
				return ReuseGpsMatrix;
			}
			set
			{
				ReuseGpsMatrix = value;
			}
		}

		bool IDrawingController.IsCurrentSpace3D
		{
			get
			{
				return IsCurrentSpace3D;
			}
		}

		System.Collections.ObjectModel.ReadOnlyCollection<LayerInfo> IDrawingController.Layers
		{
			get
			{
				return Layers;
			}
		}

		MarkUpController IDrawingController.MarkupController
		{
			get
			{
				return MarkupController;
			}
		}

		ObjectPropertyStruct IDrawingController.EditableProperties
		{
			get
			{
				return EditableProperties;
			}
			set
			{
				EditableProperties = value;
			}
		}

		RenderMode IDrawingController.RenderMode
		{
			get
			{
				return RenderMode;
			}
			set
			{
				RenderMode = value;
			}
		}

		bool IDrawingController.IsPerspectiveRenderingEnabled
		{
			get
			{
				return IsPerspectiveRenderingEnabled;
			}
			set
			{
				IsPerspectiveRenderingEnabled = value;
			}
		}

		double IDrawingController.LensLength
		{
			get
			{
				return LensLength;
			}
			set
			{
				LensLength = value;
			}
		}

		System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.Views
		{
			get
			{
				return Views;
			}
		}

		float IDrawingController.AlphaFrameFactor
		{
			get
			{
				return AlphaFrameFactor;
			}
			set
			{
				AlphaFrameFactor = value;
			}
		}

		float IDrawingController.AlphaBodyFactor
		{
			get
			{
				return AlphaBodyFactor;
			}
			set
			{
				AlphaBodyFactor = value;
			}
		}

		float IDrawingController.Lightness
		{
			get
			{
				return Lightness;
			}
			set
			{
				Lightness = value;
			}
		}

		bool IDrawingController.UseMaterials
		{
			get
			{
				return UseMaterials;
			}
			set
			{
				UseMaterials = value;
			}
		}

		bool IDrawingController.IsQualityRenderEnabled
		{
			get
			{
				return IsQualityRenderEnabled;
			}
			set
			{
				IsQualityRenderEnabled = value;
			}
		}

		bool IDrawingController.IsGrayscaleEnabled
		{
			get
			{
				return IsGrayscaleEnabled;
			}
			set
			{
				IsGrayscaleEnabled = value;
			}
		}

		bool IDrawingController.UseStandardLights
		{
			get
			{
				return UseStandardLights;
			}
			set
			{
				UseStandardLights = value;
			}
		}

		bool IDrawingController.FillTrueTypeFonts
		{
			get
			{
				return FillTrueTypeFonts;
			}
			set
			{
				FillTrueTypeFonts = value;
			}
		}

		bool IDrawingController.ForceUseAlternateFont
		{
			get
			{
				return ForceUseAlternateFont;
			}
			set
			{
				ForceUseAlternateFont = value;
			}
		}

		string IDrawingController.AlternateFontFileName
		{
			get
			{
				return AlternateFontFileName;
			}
			set
			{
				AlternateFontFileName = value;
			}
		}

		System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.Layouts
		{
			get
			{
				return Layouts;
			}
		}

		System.Collections.ObjectModel.ReadOnlyCollection<string> IDrawingController.UnitsFormats
		{
			get
			{
				return UnitsFormats;
			}
		}

		IFile IDrawingController.LoadedFile
		{
			get
			{
				return LoadedFile;
			}
			set
			{
				LoadedFile = value;
			}
		}

		IFile IDrawingController.EmbeddedFile
		{
			get
			{
				return EmbeddedFile;
			}
			set
			{
				EmbeddedFile = value;
			}
		}

		Navigation.MotionManager IDrawingController.DeviceMotionManager
		{
			get
			{
				return DeviceMotionManager;
			}
		}

		bool IDrawingController.IsFileReloaded
		{
			get
			{
				return IsFileReloaded;
			}
		}

		bool IDrawingController.IsFirstDrawingOfScene
		{
			get
			{
				return IsFirstDrawingOfScene;
			}
		}

		bool IDrawingController.IsOpenGlViewInitialized
		{
			get
			{
				return IsOpenGlViewInitialized;
			}
			set
			{
				IsOpenGlViewInitialized = value;
			}
		}

		bool IDrawingController.IsLoadingFile
		{
			get
			{
				return IsLoadingFile;
			}
		}

		bool IDrawingController.IsFileLoaded
		{
			get
			{
				return IsFileLoaded;
			}
		}

		ObjectPropertyStruct IDrawingController.EditableDefaultProperties
		{
			get
			{
				return EditableDefaultProperties;
			}
			set
			{
				EditableDefaultProperties = value;
			}
		}

		GLDrawFlags IDrawingController.GlDrawFlags
		{
			get
			{
				return GlDrawFlags;
			}
			set
			{
				GlDrawFlags = value;
			}
		}

		bool IDrawingController.IsRendering
		{
			get
			{
				return IsRendering;
			}
			set
			{
				IsRendering = value;
			}
		}

		bool IDrawingController.ExportMarkupScenetoDwg(IntPtr markupscene, string filename)
		{
			return ExportMarkupScenetoDwg(markupscene, filename);
		}

		void IDrawingController.SelectView(int index)
		{
			SelectView(index);
		}

		void IDrawingController.SetStandardView(StandardView standardView)
		{
			SetStandardView(standardView);
		}

		bool IDrawingController.IsMarkupVisible()
		{
			return IsMarkupVisible();
		}

		void IDrawingController.SetMarkupVisible(bool isMarkupVisible)
		{
			SetMarkupVisible(isMarkupVisible);
		}

		void IDrawingController.SetMarkupTextScale(int val)
		{
			SetMarkupTextScale(val);
		}

		void IDrawingController.SetBackgroundColor(DrawingBackgroundColor color)
		{
			SetBackgroundColor(color);
		}

		void IDrawingController.SaveScene()
		{
			SaveScene();
		}

		void IDrawingController.SetGLNavigatorType(int type)
		{
			SetGLNavigatorType(type);
		}

		/// <summary>
		/// The task returned here is the one from the underlying LoadFile, so awaiting it through
		/// the interface waits on the same load.
		/// </summary>
		System.Threading.Tasks.Task IDrawingController.LoadFile(IFile file, IFile embeddedFile, Action beforeLoadingAction)
		{
			return LoadFile(file, embeddedFile, beforeLoadingAction);
		}

		bool IDrawingController.CloseFile()
		{
			return CloseFile();
		}

		void IDrawingController.UnloadFile()
		{
			UnloadFile();
		}

		bool IDrawingController.IsLoaded(string path)
		{
			return IsLoaded(path);
		}

		void IDrawingController.SetActiveTool(int id, IntPtr toolData)
		{
			SetActiveTool(id, toolData);
		}

		bool IDrawingController.SetEditableText(string editableText)
		{
			return SetEditableText(editableText);
		}

		bool IDrawingController.SetEditableDescription(string str)
		{
			return SetEditableDescription(str);
		}

		void IDrawingController.SetLoopTool(int id)
		{
			SetLoopTool(id);
		}

		string IDrawingController.GetEditableText()
		{
			return GetEditableText();
		}

		string IDrawingController.GetEditableDescription()
		{
			return GetEditableDescription();
		}

		int IDrawingController.GetLoopTool()
		{
			return GetLoopTool();
		}

		void IDrawingController.Redraw()
		{
			Redraw();
		}

		bool IDrawingController.SelectedEntityFinishEditing(bool reselect)
		{
			return SelectedEntityFinishEditing(reselect);
		}

		void IDrawingController.SelectedEntityDelete()
		{
			SelectedEntityDelete();
		}

		void IDrawingController.Undo()
		{
			Undo();
		}

		void IDrawingController.Redo()
		{
			Redo();
		}

		bool IDrawingController.LoadMarkupScene(bool force)
		{
			return LoadMarkupScene(force);
		}

		void IDrawingController.LoadPunchlistData()
		{
			LoadPunchlistData();
		}

		void IDrawingController.UpdateEntityLabelTextures(bool createTextureFromHtml)
		{
			UpdateEntityLabelTextures(createTextureFromHtml);
		}

		Tuple<int, System.Collections.Generic.List<CMarkupAttachedResource>> IDrawingController.GetAllMarkupResources(string markupDataPath)
		{
			return GetAllMarkupResources(markupDataPath);
		}

		int IDrawingController.GetMissingsCount(int i)
		{
			return GetMissingsCount(i);
		}

		string IDrawingController.GetMissingName(int type, int index)
		{
			return GetMissingName(type, index);
		}

		/// <summary>
		/// Both out values and the return value come straight from the underlying GetProgress.
		/// </summary>
		bool IDrawingController.GetProgress(out float progress, out ProgressState state)
		{
			return GetProgress(out progress, out state);
		}

		void IDrawingController.ZoomExtents()
		{
			ZoomExtents();
		}

		void IDrawingController.SetViewSize(int viewWidth, int viewHeight)
		{
			SetViewSize(viewWidth, viewHeight);
		}


		int IDrawingController.GetToolStatus()
		{
			return GetToolStatus();
		}

		void IDrawingController.OnTouchInputStarted(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations)
		{
			OnTouchInputStarted(touchLocations);
		}

		void IDrawingController.OnTouchInputEnded(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations)
		{
			OnTouchInputEnded(touchLocations);
		}

		bool IDrawingController.OnTouchInputChanged(System.Collections.Generic.IEnumerable<TouchLocation> touchLocations)
		{
			return OnTouchInputChanged(touchLocations);
		}

		bool IDrawingController.HitFocusRect(float screenX, float screenY)
		{
			return HitFocusRect(screenX, screenY);
		}

		bool IDrawingController.SelectEntity(float screenX, float screenY, int flags)
		{
			return SelectEntity(screenX, screenY, flags);
		}

		void IDrawingController.Render()
		{
			Render();
		}

		/// <summary>
		/// The three channels are written by the underlying call unchanged; this wrapper does no
		/// conversion.
		/// </summary>
		void IDrawingController.GetBackgroundColor(out int r, out int g, out int b)
		{
			GetBackgroundColor(out r, out g, out b);
		}

		void IDrawingController.GetSceneExtentsScale(out double scaleX, out double scaleY)
		{
			GetSceneExtentsScale(out scaleX, out scaleY);
		}

		int IDrawingController.GetBackgroundAlpha()
		{
			return GetBackgroundAlpha();
		}

		void IDrawingController.GetBackingSize(out float widthB, out float heightB)
		{
			GetBackingSize(out widthB, out heightB);
		}
	}
}
