/*
 * Gesture listener that runs an optional action on double tap.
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

        public override bool OnDoubleTap(MotionEvent e)
        {

            // Without an action, the double tap is reported as unhandled by returning false.
            if (DoubleTapAction == null)
            {
                return false;
            }

            DoubleTapAction();

            return true;
        }

        public Action DoubleTapAction { get; set; }
    }
}
