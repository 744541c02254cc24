/*
 * Holds progress, status and busy state for the UI and calls a listener action whenever one of
 * them changes. There are two ways to report progress. StartProgressWithRefreshInterval polls a
 * supplied function on a threading timer and pushes the result to the UI thread. StartBusy with
 * IncrementProgress instead counts steps. StopProgress ends the timer and then calls StopBusy,
 * which resets the state. Within this class the state is written inside synchronization-context
 * Send calls, except the Timer property, which is locked because timer callbacks read it from pool
 * threads.
 */
using System;
using System.Threading;

using Android.App;

using Cirrious.CrossCore;

using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.ProgressService
{
    public class ProgressService : IProgressService
    {
        /// <summary>
        /// Guards only _progressTimer, through the Timer property.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Total step count set by StartBusy; IncrementProgress wraps its counter around it.
        /// </summary>
        private long _numberOfElements;
        private long _counter;
        private Timer _progressTimer;
        private int _progress;
        private bool _progressBarVisibility;
        private bool _isProcessing;
        private string _status;

        public int Progress
        {
            get { return _progress; }
            set
            {
                // Unlike the other setters, this one marshals itself to the UI thread, so timer
                // code can assign it directly.
                Application.SynchronizationContext.Send(ignored =>
                {
                    _progress = value;
                    if (ProgressChangedAction != null)
                        ProgressChangedAction();
                }, null);
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                if (StatusChangedAction != null)
                    StatusChangedAction();
            }
        }

        public bool ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                if (ProgressBarVisibilityChangedAction != null)
                    ProgressBarVisibilityChangedAction();
            }
        }

        public bool IsProcessing
        {
            get
            {
                return _isProcessing;
            }
            set
            {
                _isProcessing = value;
                if (IsProcessingChangedAction != null)
                    IsProcessingChangedAction();
            }
        }

        /// <summary>
        /// These are plain delegates rather than events: assigning one replaces any earlier
        /// listener, and null means nobody is notified.
        /// </summary>
        public Action ProgressChangedAction { get; set; }
        public Action StatusChangedAction { get; set; }
        public Action IsProcessingChangedAction { get; set; }
        public Action ProgressBarVisibilityChangedAction { get; set; }

        private Timer Timer
        {
            set
            {
                lock (_syncRoot)
                {
                    _progressTimer = value;
                }
            }
            get
            {
                lock (_syncRoot)
                {
                    return _progressTimer;
                }
            }
        }

        public void StartProgressWithRefreshInterval(int milliseconds, ProgressState state, Func<int> onElapsedAction)
        {
            // A zero or negative interval starts nothing and leaves the bar and status untouched.
            if (milliseconds <= 0) return;
            
            // Disposing any running timer keeps a single poll loop; otherwise the old timer would
            // keep firing and both would write Progress.
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }

            // A due time of 0 fires the first poll at once, then one every interval, on a
            // thread-pool thread, so onElapsedAction must not require the UI thread.
            Timer = new Timer(callback =>
                                  {
                                      // A tick already under way when StopProgress clears Timer
                                      // returns here instead of pushing one more value.
                                      if (Timer == null) return;
                                      var result = onElapsedAction();
                                      Application.SynchronizationContext.Send(ignored => { Progress = result; }, null);
                                  }, null, 0, milliseconds);

            Application.SynchronizationContext.Send(ignored =>
                                                        {
                                                            ProgressBarVisibility = true;
                                                            IsProcessing = true;
                                                            Status = state.ToString();
                                                        }, null);
        }

        /// <summary>
        /// Here the callback returns both the value and the state, so Status is set only from the
        /// first tick onward.
        /// </summary>
        public void StartProgressWithRefreshInterval(int milliseconds, Func<Tuple<int, ProgressState>> onElapsedAction)
        {
            if (milliseconds <= 0) return;

            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }

            Timer = new Timer(callback =>
            {
                if (Timer == null) return;
                var result = onElapsedAction();
                Application.SynchronizationContext.Send(ignored => { Progress = result.Item1; Status = result.Item2.ToString(); }, null);
            }, null, 0, milliseconds);

            Application.SynchronizationContext.Send(ignored =>
            {
                ProgressBarVisibility = true;
                IsProcessing = true;
            }, null);
        }

        public void StopProgress()
        {
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }
            StopBusy();
        }

        /// <summary>
        /// Records the total for IncrementProgress but does not reset _counter; StopBusy does that.
        /// </summary>
        public void StartBusy(ProgressState state, long numberOfElements)
        {
            Application.SynchronizationContext.Send(ignored =>
                                                        {
                                                            _numberOfElements = numberOfElements;
                                                            ProgressBarVisibility = true;
                                                            Status = state.ToString();
                                                            IsProcessing = true;
                                                        }, null);
        }

        public void StopBusy()
        {
            Application.SynchronizationContext.Send(ignored =>
                                                        {
                                                            IsProcessing = false;
                                                            Status = string.Empty;
                                                            Progress = 0;
                                                            _numberOfElements = 0;
                                                            _counter = 0;

                                                            var userInteraction = Mvx.Resolve<IUserInteraction>();
                                                            // On tablets the bar stays visible after the reset;
                                                            // only phones hide it.
                                                            if (userInteraction.IsTabletDevice) return;

                                                            ProgressBarVisibility = false;
                                                        }, null);
        }

        public void IncrementProgress()
        {
            // The counter wraps: with 4 elements, successive calls show 1, 2, 3, 0, 1. With no
            // total set, Progress stays 0.
            Application.SynchronizationContext.Send(ignored => { Progress = _numberOfElements > 0 ? (int)((++_counter) % _numberOfElements) : 0; }, null);
        }
    }
}
