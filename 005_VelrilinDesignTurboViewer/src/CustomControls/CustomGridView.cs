/*
 * A grid view bound through MvvmCross that tells single taps on items from double taps. A gesture
 * detector fed from the touch handler sets a flag on double tap, and the item-command hook reads
 * and clears that flag. On a double tap the item command still runs, then the parameterless
 * ItemDoubleClick command runs.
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

        private volatile bool _isDoubleClick;

        public ICommand ItemDoubleClick { get; set; }

        public CustomGridView(Context context, IAttributeSet attributeSet)
            : base(context, attributeSet)
        {
            var listener = new GestureListener(() => { _isDoubleClick = true; });

            _gestureScanner = new GestureDetector(listener);

            _gestureScanner.SetOnDoubleTapListener(listener);
        }

        /// <summary>
        /// The event goes to both the base view and the detector, and true is returned regardless,
        /// so every touch is reported as consumed.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);

            _gestureScanner.OnTouchEvent(e);

            return true;
        }

        protected override void ExecuteCommandOnItem(ICommand command, int position)
        {
            if (command == null)
            {
                return;
            }

            // Only a click that follows a detected double tap takes the second branch, which
            // clears the flag so the next click counts as single again.
            if (!_isDoubleClick)
            {
                ExecuteCommand(command, position);

                return;

            }

            _isDoubleClick = false;

            ExecuteCommand(command, position);
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick.Execute(null);
            }
        }

        private void ExecuteCommand(ICommand command, int position)
        {
            var item = Adapter.GetRawItem(position);

            if (item == null || !command.CanExecute(item))
            {
                return;
            }

            command.Execute(item);
        }
    }   
}
