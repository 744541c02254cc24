/*
 * Supplies gesture callbacks for the drawing view's GestureDetector, and only a double tap acts,
 * by invoking the supplied action. Fling and scroll report themselves handled, so DrawingView
 * skips controller handling for those events, while down and single-tap callbacks return false.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.DrawingView
{
	public class GestureListener: Java.Lang.Object, GestureDetector.IOnDoubleTapListener, GestureDetector.IOnGestureListener 
	{
		private Action doubleTapCommand;

		public GestureListener(Action doubleTap)
		{
			this.doubleTapCommand = doubleTap;
		}

		#region IOnDoubleTapListener impl

		public  bool OnDoubleTap (MotionEvent e)
		{
			// The action always runs, but the tap is reported handled only when the event's action
			// is Up.
			var doubleTapContinue = e.Action == MotionEventActions.Up; 
			doubleTapCommand();
			return doubleTapContinue;
		}

		/// <summary>
		/// Reports every event inside the double-tap gesture as handled.
		/// </summary>
		public bool OnDoubleTapEvent (MotionEvent e){return true;}


		public bool OnSingleTapConfirmed (MotionEvent e)
		{
			return false;
		}
		#endregion

		#region IOnGestureListener

		public  bool OnDown (MotionEvent e){return false;}
		public  bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY){return true;}
		public  void OnLongPress (MotionEvent e){}
		public  bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY){return true;}
		public  void OnShowPress (MotionEvent e){}
		public  bool OnSingleTapUp (MotionEvent e){return false;}

		#endregion
	}
}
