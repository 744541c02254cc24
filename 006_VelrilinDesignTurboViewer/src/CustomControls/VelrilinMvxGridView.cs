/*
 * A grid view that creates its GestureListener and GestureDetector together, on the first read of
 * GestureListener. Callers set DoubleTapAction on the listener that the getter returns.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class VelrilinMvxGridView : MvxGridView
    {
        private GestureListener _gestureListener;
        private GestureDetector _gestureScanner;

        public VelrilinMvxGridView(Context context, IAttributeSet attrs ) : base(context, attrs)
        {
            
        }

        public GestureListener GestureListener
        {
            get
            {
                if (_gestureListener != null)
                {
                    return _gestureListener;
                }
                // The listener and the detector are created in the same branch, so once the
                // listener is non-null the detector exists too.
                _gestureListener = new GestureListener();
                _gestureScanner = new GestureDetector(_gestureListener);
                _gestureScanner.SetOnDoubleTapListener(_gestureListener);
                return _gestureListener; 
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);
            // The detector exists only once GestureListener has been read.
            if (_gestureScanner != null)
                _gestureScanner.OnTouchEvent(e);
            // Every touch is reported as handled, whether or not the detector exists.
            return true;
        }
    }
}
