/*
 * An image view that passes touches to a gesture detector, which is created together with its
 * listener, with double taps registered, on the first read of GestureListener.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace  Velrilin.Design.TurboViewer.CustomControls
{
	using Velrilin.Design.TurboViewer.Core.Entities;
	
	public class VelrilinMvxImageView : MvxImageView
	{
		GestureListener _gestureListener;
		GestureDetector _gestureScanner;
		
		public VelrilinMvxImageView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{ }
		
		public GestureListener GestureListener {
			get {
				
				if(_gestureListener != null)
					return _gestureListener;
				
				_gestureListener = new GestureListener();
				_gestureScanner = new GestureDetector (_gestureListener);
				_gestureScanner.SetOnDoubleTapListener (_gestureListener);
				return _gestureListener;
			}
		}

		
		public override bool OnTouchEvent (MotionEvent e)
		{
			base.OnTouchEvent(e);
			// This is null until GestureListener is first read, so touches before that reach only
			// the base view.
			if (_gestureScanner != null)
				_gestureScanner.OnTouchEvent(e);
			// Returns true whatever the base returned, so this view keeps receiving the later
			// events of each gesture.
			return true;
		}
		
	}
}
