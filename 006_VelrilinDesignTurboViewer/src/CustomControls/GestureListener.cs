/*
 * A gesture listener that runs an optional double tap action and reports the tap as handled only
 * when such an action is set.
 */
using System;
using Android.Views;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        public GestureListener()
        {
        }

        public GestureListener(Action doubleTapAction)
        {
            DoubleTapAction = doubleTapAction;
        }

        public Action DoubleTapAction { get; set; }

        public override bool OnDoubleTap(MotionEvent e)
        {
            if (DoubleTapAction == null)
            {
                // With no action set, false tells the detector that the double tap went unhandled.
                return false;
            }
            DoubleTapAction();
            return true;
        }
    }
}
