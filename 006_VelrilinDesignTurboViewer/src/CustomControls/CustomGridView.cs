/*
 * A grid view that tells single item clicks from double taps. A GestureListener sets
 * _isDoubleClick when the detector sees a double tap. The next item click runs the normal item
 * command and, if the flag is set, clears it and runs ItemDoubleClick.
 */
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls
{
    public class CustomGridView : MvxGridView
    {
        private readonly GestureDetector _gestureScanner;
        /// <summary>
        /// Volatile because it is written from the gesture callback and read in the item click
        /// path.
        /// </summary>
        private volatile bool _isDoubleClick;

        public CustomGridView(Context context, IAttributeSet attributeSet ) : base(context, attributeSet)
        {
            var gestureListener = new GestureListener(() => _isDoubleClick = true);
            _gestureScanner = new GestureDetector(gestureListener);
            _gestureScanner.SetOnDoubleTapListener(gestureListener);
        }

        public ICommand ItemDoubleClick { get; set; }

        /// <summary>
        /// The base class handles scrolling and clicks first; the detector then sees the same
        /// event. Returning true claims every touch for this view.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);
            _gestureScanner.OnTouchEvent(e);
            return true;
        }

        /// <summary>
        /// Runs the Command action that is passed as a parameter.
        /// </summary>
        /// <param name="command">The Command to run</param>
        /// <param name="position">Position of the item in the Adapter</param>
        protected override void ExecuteCommandOnItem(ICommand command, int position)
        {
            if (command == null)
            {
                return;
            }
            // A single click and the first half of a double click both go through here.
            if (!_isDoubleClick)
            {
                ExecuteCommand(command, position);
                return;
            }
            // Clearing the flag ensures one double tap raises ItemDoubleClick only once.
            _isDoubleClick = false;
            ExecuteCommand(command, position);
            if (ItemDoubleClick != null)
            {
                // Runs with a null parameter, so the double click command cannot tell which item
                // was hit; the item command has already run with it.
                ItemDoubleClick.Execute(null);
            }
        }

        private void ExecuteCommand(ICommand command, int position)
        {
            // A position with no raw item is ignored without error.
            var dataContext = Adapter.GetRawItem(position);
            if (dataContext == null)
            {
                return;
            }
            if (!command.CanExecute(dataContext))
            {
                return;
            }
            command.Execute(dataContext);
        }
    }
}
