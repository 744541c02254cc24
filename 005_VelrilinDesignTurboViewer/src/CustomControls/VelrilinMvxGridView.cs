/*
 * Grid view that offers a double-tap gesture listener on demand. The first read of GestureListener
 * creates the listener and its detector, and from then on touches reach the detector as well as
 * the base grid.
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

        public VelrilinMvxGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Callers set DoubleTapAction on the returned instance; later reads return the same
        /// listener.
        /// </summary>
        public GestureListener GestureListener
        {
            get
            {
                if (_gestureListener != null)
                    return _gestureListener;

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

            // Every touch is reported as consumed, whether or not a detector exists.
            return true;
        }
    }   
}
