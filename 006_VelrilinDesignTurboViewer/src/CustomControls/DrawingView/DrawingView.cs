/*
 * Renders a drawing through OpenGL ES 1.1, forwards Android touch input to a resolved drawing
 * controller, and can save the rendered scene as an image file. Each touch goes first to a gesture
 * detector, where a double tap zooms to extents. Down, Move and end events the detector leaves
 * unhandled become TouchLocation sequences carrying per-pointer previous positions. After an end
 * event, the controller's tool status picks which command or event to raise. All drawing goes
 * through Render, which runs on the application's synchronization context and draws nothing while
 * paused or while no vectorized file is ready.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Drawing;
using Velrilin.Design.TurboViewer.Framework;
using OpenTK.Platform.Android;
using Environment = Android.OS.Environment;
using GL11 = OpenTK.Graphics.ES11.GL;
using Path = System.IO.Path;
using Console = System.Console;

namespace Velrilin.Design.TurboViewer.CustomControls.DrawingView
{
	[UsedImplicitly (ImplicitUseKindFlags.Access | ImplicitUseKindFlags.Assign | ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature, ImplicitUseTargetFlags.Itself)]
	internal sealed class DrawingView : AndroidGameView
	{
		public event EventHandler OnDeselectTool;

		/// <summary>
		/// Assigning a non-empty path renders a frame and saves it to that file through Snapshot;
		/// null or empty values are ignored, and there is no getter.
		/// </summary>
		public string ScreenShotFilePath { set { if (string.IsNullOrEmpty (value)) {return;} Render (value);}}

		public System.Windows.Input.ICommand OnMultilineTextInputCommand { get; set;}
		public System.Windows.Input.ICommand ViewEntitySelectedCommand {get; set;}
		public System.Windows.Input.ICommand DeleteEntityCommand { get; set;}
		public System.Windows.Input.ICommand ViewOpenPropertyDialogCommand { get; set;}

		public string MultilineTextInput {get; set;}

		[NotNull]
		private IDrawingController DrawingController { get; set; }

		private readonly object _syncRoot = new object();
		private bool _pause;
		private GestureDetector _gestureScanner;
		private GestureListener _gesturelistener;
		/// <summary>
		/// Holds the last known position for each pointer id, which GetTouches uses to fill
		/// previous coordinates; it is cleared when a gesture ends.
		/// </summary>
		private readonly Dictionary<int, PointF> _previousTouchLocations = new Dictionary<int, PointF> ();

		/// <summary>
		/// Read and written under the _syncRoot lock; Render checks it and draws nothing while it
		/// is true.
		/// </summary>
		private bool Paused
		{
			get
			{
				lock (_syncRoot)
				{
					return _pause;
				}
			}
			set
			{
				lock (_syncRoot)
				{
					_pause = value;
				}
			}
		}

		public DrawingView (Context context, IAttributeSet attribute) : base (context, attribute)
		{
			Initialize ();
		}

		public DrawingView (IntPtr handle, Android.Runtime.JniHandleOwnership handleOwnership):base (handle, handleOwnership)
		{
			Initialize ();
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			// When the detector reports the event as handled, the controller never sees it and no
			// render happens.
			bool handled = _gestureScanner.OnTouchEvent (e);
			if (handled)
			{
				return true;
			}
			DrawingController.GetToolStatus ();
			// Actions other than the ones listed here, such as a secondary pointer going down or
			// up, reach the default branch and return without rendering.
			switch (e.Action)
			{
				case MotionEventActions.Down:
					DrawingController.OnTouchInputStarted (GetTouches (e));
					break;
				case MotionEventActions.Move:
					DrawingController.OnTouchInputChanged (GetTouches (e));
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
				case MotionEventActions.Outside:
					DrawingController.OnTouchInputEnded (GetTouches (e));
					// The first pointer's lift position is used for hit-testing in the default
					// branch.
					var xCoord = e.GetX (0);
					var yCoord = e.GetY (0);
					var toolStatus = (ToolStatus)DrawingController.GetToolStatus ();
					switch (toolStatus)
					{
						case ToolStatus.TsNeedMultiLineText:
							MultilineTextInput = null;
							MultilineTextInput = DrawingController.GetEditableText();
							if(OnMultilineTextInputCommand != null)
								OnMultilineTextInputCommand.Execute (MultilineTextInput);		
							break;

						case ToolStatus.TsNeedText:
							// Single-line text falls back to "Text" when the controller returns
							// null, whereas the multiline case passes null on to the command.
							MultilineTextInput = DrawingController.GetEditableText()?? "Text";
							if(OnMultilineTextInputCommand != null)
								OnMultilineTextInputCommand.Execute (MultilineTextInput);		
							break;

						case ToolStatus.TsEditEnd:
						case ToolStatus.TsEditCancel:
						case ToolStatus.TsNeedCancel:
							OnDeselectTool?.Invoke(this, EventArgs.Empty);
							break;

						case ToolStatus.TsPointInsert:
							OnDeselectTool?.Invoke(this, EventArgs.Empty);
							break;

						case ToolStatus.TsNeedDelete:
							DeleteEntityCommand.Execute (null);
							break;

						case ToolStatus.TsNeedProperty:
							ViewOpenPropertyDialogCommand.Execute (null);
							break;

						default:
							// Any other status hit-tests at the lift point, and the selection
							// command runs only when an entity was actually selected.
							var selected = DrawingController.SelectEntity (xCoord, yCoord, 0);
							if (selected && ViewEntitySelectedCommand != null)
							{
								ViewEntitySelectedCommand.Execute (null);
							}
							break;
					}

					// After clearing, the first points of the next gesture report a previous
					// position equal to their current one.
					_previousTouchLocations.Clear ();
					break;

				default: return true;
			}
			// Only Down, Move and the end actions reach this point and repaint the scene.
			Render ();
			return true;
		}

		public override void Pause ()
		{
			Paused = true;
			base.Pause ();
		}

		public override void Resume ()
		{
			Paused = false;
			base.Resume ();
		}

		protected override void CreateFrameBuffer ()
		{
			// Set before the base call creates the context, matching the ES 1.1 GL calls used
			// throughout.
			ContextRenderingApi = OpenTK.Graphics.GLVersion.ES1;
			base.CreateFrameBuffer ();
		}

		protected override void DestroyFrameBuffer ()
		{
			base.DestroyFrameBuffer ();
			// Native GL data is reset only after the base class has released the framebuffer.
			NativeMethods.ResetGLData();
		}

		protected override void OnLoad (EventArgs e)
		{
			base.OnLoad (e);

			// The context must be current before any of the GL state calls below.
			MakeCurrent ();

			GL11.Disable (OpenTK.Graphics.ES11.All.Lighting);
			GL11.ShadeModel (OpenTK.Graphics.ES11.All.Flat);
			GL11.ClearDepth (1f);	// Depth Buffer Setup
			// Enables Depth Testing
			GL11.Enable (OpenTK.Graphics.ES11.All.DepthTest);
			// The Type Of Depth Testing To Do
			GL11.DepthFunc (OpenTK.Graphics.ES11.All.Lequal);
			GL11.Disable (OpenTK.Graphics.ES11.All.AlphaTest);
			GL11.Disable (OpenTK.Graphics.ES11.All.Fog);
			GL11.LoadIdentity ();
			// Resets The Current Modelview Matrix
			GL11.MatrixMode (OpenTK.Graphics.ES11.All.Projection);

			// The controller gets the surface size and the initialized flag before textures are
			// created and before its redraw requests are wired to Render.
			DrawingController.SetViewSize (Size.Width, Size.Height);
			DrawingController.IsOpenGlViewInitialized = true;
			DrawingController.NeedRedraw += OnNeedRedraw;
			DrawingController.CreateTextures ();

			// Label textures are refreshed here only when a file was already loaded before the
			// surface appeared.
			if (DrawingController.IsFileLoaded)
			{
				DrawingController.UpdateEntityLabelTextures (false);
			}

			Render ();
		}

		protected override void OnUnload (EventArgs e)
		{
			// Unsubscribing keeps the controller from calling Render on an unloaded view.
			DrawingController.NeedRedraw -= OnNeedRedraw;
			base.OnUnload (e);
		}

		private void Initialize ()
		{
			// Requests RGBA 8888 colour with a 16-bit depth buffer, which the LEQUAL depth test
			// set up in OnLoad relies on.
			GraphicsMode = new AndroidGraphicsMode (new OpenTK.Graphics.ColorFormat(8, 8, 8, 8), 16, 0, 0, 0, false);
			DrawingController = ApplicationBase.InstanceResolver.Resolve<DrawingController> ();
			// Lets the controller request screenshots through Render(fileName, needPreview).
			DrawingController.TakeScreenShot = Render;
			_gesturelistener = new GestureListener (DoubleTapAction);
			_gestureScanner =  new GestureDetector (_gesturelistener);
			// Registering the double-tap listener is what routes double taps to
			// GestureListener.OnDoubleTap and on to DoubleTapAction.
			_gestureScanner.SetOnDoubleTapListener (_gesturelistener);
		}

		[NotNull]
		private IEnumerable<TouchLocation> GetTouches ([NotNull] MotionEvent motionEvent)
		{
			var count = motionEvent.PointerCount;
			for (var i = 0; i < count; i++)
			{
				TouchLocation touchLocation = new TouchLocation ();
				var id = motionEvent.GetPointerId (i);
				touchLocation.CurrentXPosition = motionEvent.GetX (i);
				touchLocation.CurrentYPosition = motionEvent.GetY (i);
				if (_previousTouchLocations.ContainsKey (id))
				{
					touchLocation.PreviousXPosition = _previousTouchLocations [id].X;
					touchLocation.PreviousYPosition = _previousTouchLocations [id].Y;
					_previousTouchLocations [id] = new PointF (touchLocation.CurrentXPosition, touchLocation.CurrentYPosition);
				}
				else
				{
					touchLocation.PreviousXPosition = touchLocation.CurrentXPosition;
					touchLocation.PreviousYPosition = touchLocation.CurrentYPosition;
				}
				_previousTouchLocations[id] = new PointF (touchLocation.CurrentXPosition, touchLocation.CurrentYPosition);
				yield return touchLocation;
			}
		}

		private void OnNeedRedraw (object sender, EventArgs eventArgs)
		{
			Render ();
		}

		private void Render (string fileName = null, bool needPreview = false)
		{
			// Send runs the delegate synchronously on the captured context, so the caller waits
			// until the frame is drawn or skipped.
			Application.SynchronizationContext.Send (arguments =>
			{
				if (Paused)
				{
					return;
				}
				// This update runs before the loaded checks, so it happens even when nothing is
				// drawn.
				DrawingController.UpdateEntityLabelTextures (false);
				if (!DrawingController.IsFileLoaded) 
				{
					return;
				}
				// Nothing is drawn while a file is loading or before the native side reports it
				// vectorized.
				if (DrawingController.IsLoadingFile || !NativeMethods.IsFileVectorized ())
				{
					return;
				}
				MakeCurrent ();
				GL11.Clear (OpenTK.Graphics.ES11.ClearBufferMask.ColorBufferBit | OpenTK.Graphics.ES11.ClearBufferMask.DepthBufferBit);
				GL11.EnableClientState (OpenTK.Graphics.ES11.All.VertexArray);
				GL11.EnableClientState (OpenTK.Graphics.ES11.All.ColorArray);
				DrawingController.Render ();
				// The snapshot is taken before SwapBuffers, reading the back buffer that Render
				// has just filled.
				if (!string.IsNullOrEmpty (fileName) || needPreview)
				{
					Snapshot (fileName, needPreview);
				}
				SwapBuffers ();
			}, null);
		}

		private void Snapshot (string fileName, bool needPreview)
		{
			// Renders a body-only frame without the frame flag, reads it into a bitmap, then
			// restores the saved flags and renders again so the frame that is swapped in shows the
			// normal view.
			var saveFlags = DrawingController.GlDrawFlags;
			var flags = DrawingController.GlDrawFlags;
			flags &= ~GLDrawFlags.DrawFrame;
			flags |= GLDrawFlags.DrawBody;
			DrawingController.GlDrawFlags = flags;
			GL11.Clear (OpenTK.Graphics.ES11.ClearBufferMask.ColorBufferBit | OpenTK.Graphics.ES11.ClearBufferMask.DepthBufferBit);
			DrawingController.Render ();
			CreateBitmap (fileName, needPreview);
			DrawingController.GlDrawFlags = saveFlags;
			DrawingController.Render ();
		}

		private void CreateBitmap (string file, bool isPreview = false)
		{
			// Uses four bytes per pixel, RGBA; with a pack alignment of 4, rows of RGBA bytes have
			// no padding.
			byte[] glPixels = new byte[Width * Height * 4];
			GL11.PixelStore (OpenTK.Graphics.ES11.All.PackAlignment, 4);
			try
			{
				GL11.ReadPixels (0, 0, Width, Height, OpenTK.Graphics.ES11.All.Rgba, OpenTK.Graphics.ES11.All.UnsignedByte, glPixels);
			}
			catch
			{
				Console.Error.WriteLine ("Failed reading pixels");
			}
			int[] pix = new int[Width * Height];
			int pix_index = 0;
			// Packs each RGBA quad into an int; previews keep alpha, while screenshots are made
			// opaque by Rgb.
			for (int v = 0; v < glPixels.Length; v += 4)
			{
				var red = (int)glPixels[v];
				var green = (int)glPixels[v + 1];
				var blue = (int)glPixels[v + 2];
				var alpha = (int)glPixels[v + 3];
				if (isPreview)
				{
					pix[pix_index] = (int)Android.Graphics.Color.Argb (alpha, red, green, blue);
				}
				else
				{
					pix[pix_index] = (int)Android.Graphics.Color.Rgb (red, green, blue);
				}
				pix_index++;
			}

			// GL rows start at the bottom, so row x is swapped with row Height-1-x. For Height 5,
			// rows 0↔4 and 1↔3 are swapped and row 2 stays in place.
			for (var x = 0; x < Height / 2; x++) {
				var y = Height - x - 1;
				for (var xx = 0; xx < Width; xx++) 
				{
					var source = (x*Width) + xx;
					var dest = (y*Width) + xx;
					var temp = pix [source];
					pix [source] = pix [dest];
					pix [dest] = temp;
				}
			}

			// Previews keep alpha in ARGB_8888, while screenshots use RGB_565.
			var config = isPreview?Bitmap.Config.Argb8888:Bitmap.Config.Rgb565;
			Bitmap bitmap = Bitmap.CreateBitmap(pix, Width, Height, config);
			if (isPreview)
			{
				double scaleX, scaleY;
				DrawingController.GetSceneExtentsScale (out scaleX, out scaleY);
				// Crops a centred rectangle covering the scale fraction of each side. For Width
				// 1000 and scaleX 0.6, offsetX is 200 and maxX is 800, so newWidth is 600.
				float offsetX = (float)(Width * (1.0 - scaleX) * 0.5);
				float offsetY = (float)(Height * (1.0 - scaleY) * 0.5);
				float maxX = (float)(Width * (1.0 + scaleX) * 0.5);
				float maxY = (float)(Height * (1.0 + scaleY) * 0.5);
				var newWidth = (int)(maxX - offsetX);
				var newHeight= (int)(maxY - offsetY);
				var xOff = (int)offsetX;
				var yOff = (int)offsetY;
				var crop = Bitmap.CreateBitmap (bitmap, xOff, yOff, newWidth, newHeight);
				// In preview mode the file argument is ignored; the crop goes to the snapshot path
				// and a 128-scaled copy goes to the thumbnail path.
				Framework.CommonHelper.CreatePathIfNeeded (DrawingController.LoadedFile.CacheFolderPath);
				ImageHelper.SaveBitmapToFile (crop, DrawingController.LoadedFile.SnapshotImagePath);
				Bitmap scaled = ImageHelper.CreateScaledBitmap (crop, 128);
				ImageHelper.SaveBitmapToFile (scaled, DrawingController.LoadedFile.ThumbnailImagePath);
				return;
			}
			ImageHelper.SaveBitmapToFile (bitmap, file);
		}

		/// <summary>
		/// Triggered by the gesture listener on a double tap and zooms the drawing to its extents.
		/// </summary>
		private void DoubleTapAction ()
		{
			DrawingController.ZoomExtents ();
		}
	}
}
