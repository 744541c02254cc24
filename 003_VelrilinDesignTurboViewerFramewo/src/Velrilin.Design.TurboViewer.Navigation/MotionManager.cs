using System;
using Velrilin.Design.TurboViewer.Navigation.Indoor;

namespace Velrilin.Design.TurboViewer.Navigation
{
    /// <summary>
    /// Sensor-driven navigation: holds the navigator state. Every state assignment is reported
    /// through StateChanged, so setting the same state again (as each file load does) resets the
    /// native navigator too.
    /// </summary>
    public class MotionManager
    {
        private NavigatorStates _state;

        public MotionManager(IGLNavigatorLockingFlagController lockingFlagController, StepDetectorBase stepDetector)
        {
        }

        public event Action<NavigatorStates> StateChanged;

        public NavigatorStates State
        {
            get { return _state; }
            set
            {
                _state = value;
                var handler = StateChanged;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }

        /// <summary>
        /// Motion sensitivity; zero until the view model sets its default.
        /// </summary>
        public double Sensitivity { get; set; }
    }
}
