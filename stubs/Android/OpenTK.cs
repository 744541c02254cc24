// Stand-in for Xamarin's OpenTK-1.0 (OpenTK.Graphics, OpenTK.Graphics.ES11 and
// OpenTK.Platform.Android): GL calls do nothing (ReadPixels leaves the buffer as it is). An
// AndroidGameView is a view that, once attached to a window (with its size), creates its frame buffer
// and calls OnLoad, on the UI thread's next turn; detached, it calls OnUnload and DestroyFrameBuffer.
using System;
using System.Drawing;
using Android.App.StandIn;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using OpenTK.Graphics;

namespace OpenTK.Graphics
{
    public struct ColorFormat
    {
        public ColorFormat(int red, int green, int blue, int alpha)
        {
        }
    }

    public enum GLVersion
    {
        ES1 = 1
    }
}

namespace OpenTK.Graphics.ES11
{
    public enum All
    {
        Lequal = 0x0203,
        Projection = 0x1701,
        Lighting = 0x0B50,
        Fog = 0x0B60,
        DepthTest = 0x0B71,
        AlphaTest = 0x0BC0,
        PackAlignment = 0x0D05,
        UnsignedByte = 0x1401,
        Rgba = 0x1908,
        Flat = 0x1D00,
        VertexArray = 0x8074,
        ColorArray = 0x8076
    }

    [Flags]
    public enum ClearBufferMask
    {
        DepthBufferBit = 0x100,
        ColorBufferBit = 0x4000
    }

    public static class GL
    {
        public static void Clear(ClearBufferMask mask)
        {
        }

        public static void ClearDepth(float depth)
        {
        }

        public static void DepthFunc(All func)
        {
        }

        public static void Disable(All cap)
        {
        }

        public static void Enable(All cap)
        {
        }

        public static void EnableClientState(All array)
        {
        }

        public static void LoadIdentity()
        {
        }

        public static void MatrixMode(All mode)
        {
        }

        public static void PixelStore(All pname, int param)
        {
        }

        public static void ReadPixels(int x, int y, int width, int height, All format, All type, byte[] pixels)
        {
        }

        public static void ShadeModel(All mode)
        {
        }
    }
}

namespace OpenTK.Platform.Android
{
    public class AndroidGraphicsMode
    {
        public AndroidGraphicsMode(ColorFormat color, int depth, int stencil, int samples, int buffers, bool stereo)
        {
        }
    }

    public class AndroidGameView : View
    {
        private bool _loaded;

        public AndroidGameView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AndroidGameView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public AndroidGraphicsMode GraphicsMode { get; set; }

        public GLVersion ContextRenderingApi { get; set; }

        public Size Size => new Size(Width, Height);

        /// <summary>
        /// No GL context exists, so MakeCurrent and SwapBuffers do nothing, whereas with OpenTK
        /// they bind the context and present the frame.
        /// </summary>
        public void MakeCurrent()
        {
        }

        public void SwapBuffers()
        {
        }

        public virtual void Pause()
        {
        }

        public virtual void Resume()
        {
        }

        protected virtual void CreateFrameBuffer()
        {
        }

        protected virtual void DestroyFrameBuffer()
        {
        }

        protected virtual void OnLoad(EventArgs e)
        {
        }

        protected virtual void OnUnload(EventArgs e)
        {
        }

        protected override void OnAttachedToWindow()
        {
            Phone.UiThread.Post(_ =>
            {
                if (IsAttachedToWindow && !_loaded)
                {
                    _loaded = true;
                    CreateFrameBuffer();
                    OnLoad(EventArgs.Empty);
                }
            }, null);
        }

        protected override void OnDetachedFromWindow()
        {
            if (_loaded)
            {
                _loaded = false;
                OnUnload(EventArgs.Empty);
                DestroyFrameBuffer();
            }
        }
    }
}
