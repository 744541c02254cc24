/*
 * Holds progress, status, progress-bar visibility and busy state for the UI, and invokes a
 * matching callback action after each change. It can be driven in two ways. In timer mode,
 * StartProgressWithRefreshInterval polls a supplied function on a System.Threading.Timer and
 * pushes the result to the UI thread; StopProgress ends it. In counted mode, StartBusy sets an
 * element count, IncrementProgress advances a counter, and StopBusy ends it and resets the
 * counters and progress. Most state changes go through Application.SynchronizationContext.Send,
 * which blocks the caller until the delegate has run on the UI context.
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
        /// Element count for IncrementProgress; zero means counting is inactive and increments are
        /// ignored.
        /// </summary>
        private long _numberOfElements;
        private long _counter;
        private Timer _progressTimer;
        private int _progress;
        private bool _progressBarVisibility;
        private bool _isProcessing;
        private string _status;

        /// <summary>
        /// The setter always runs the assignment and ProgressChangedAction through Send, even when
        /// the caller is itself inside a Send delegate, as the timer callbacks are.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set
            {
                Application.SynchronizationContext.Send(ignored =>
                {
                    _progress = value;

                    if (ProgressChangedAction != null)
                    {
                        ProgressChangedAction();
                    }
                }, null);
                
            }
        }

        /// <summary>
        /// Unlike Progress, this setter and the two below run on the caller's thread; every caller
        /// in this class wraps them in Send.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;

                if (StatusChangedAction != null)
                {
                    StatusChangedAction();
                }
            }
        }

        public bool ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;

                if (ProgressBarVisibilityChangedAction != null)
                {
                    ProgressBarVisibilityChangedAction();
                }
            }
        }

        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                _isProcessing = value;

                if (IsProcessingChangedAction != null)
                {
                    IsProcessingChangedAction();
                }
            }
        }

        public Action ProgressChangedAction { get; set; }

        public Action StatusChangedAction { get; set; }

        public Action IsProcessingChangedAction { get; set; }

        public Action ProgressBarVisibilityChangedAction { get; set; }

        private readonly object _syncRoot = new object();
        /// <summary>
        /// Access goes through a lock because the timer callback reads this on a pool thread to
        /// learn whether StopProgress has cleared it.
        /// </summary>
        private Timer Timer
        {
            get
            {
                lock (_syncRoot)
                {
                    return _progressTimer;
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    _progressTimer = value;
                }
            }
        }

        /// <summary>
        /// A non-positive interval returns without touching any state. An existing timer is
        /// disposed first so only one poll runs. The due time of 0 fires the first poll
        /// immediately, possibly before the visibility and status below are set.
        /// </summary>
        public void StartProgressWithRefreshInterval(int milliseconds, ProgressState state, Func<int> onElapsedAction)
        {
            if (milliseconds <= 0)
            {
                return;
            }

            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }

            Timer = new Timer(callback =>
            {
                // A tick that starts after StopProgress cleared the timer skips polling.
                if (Timer == null)
                {
                    return;
                }

                // The supplied function runs on the timer thread, not the UI thread; its int
                // becomes Progress.
                var result = onElapsedAction();
                Application.SynchronizationContext.Send(ignored =>
                {
                    Progress = result;
                }, null);
            }, null, 0, milliseconds);

            Application.SynchronizationContext.Send(ignored =>
            {
                ProgressBarVisibility = true;
                IsProcessing = true;
                Status = state.ToString();
            }, null);

        }

        /// <summary>
        /// Same as the other overload, except the polled function also supplies the status each
        /// tick, so no status is set at start.
        /// </summary>
        public void StartProgressWithRefreshInterval(int milliseconds, Func<Tuple<int, ProgressState>> onElapsedAction)
        {
            if (milliseconds <= 0)
            {
                return;
            }

            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }

            Timer = new Timer(callback =>
            {
                if (Timer == null)
                {
                    return;
                }

                var tuple = onElapsedAction();
                Application.SynchronizationContext.Send(ignored =>
                {
                    Progress = tuple.Item1;
                    Status = tuple.Item2.ToString();
                }, null);
            }, null, 0, milliseconds);

            Application.SynchronizationContext.Send(ignored =>
            {
                ProgressBarVisibility = true;
                IsProcessing = true;
            }, null);
        }

        /// <summary>
        /// Disposes the timer before StopBusy resets progress, so fewer timer ticks can overwrite
        /// the reset.
        /// </summary>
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
        /// Does not reset _counter; only StopBusy does, so call StopBusy between counted runs.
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

                // On tablets the progress bar is left visible after stopping; only the other state
                // is reset.
                if (Mvx.Resolve<IUserInteraction>().IsTabletDevice)
                {
                    return;
                }
                ProgressBarVisibility = false;
            }, null);

        }

        public void IncrementProgress()
        {
        Application.SynchronizationContext.Send(ignored =>
            {
                if (_numberOfElements == 0)
                {
                    return;
                }

                // Progress is a wrapping count, not a percentage: with numberOfElements = 4,
                // successive calls give 1, 2, 3, 0, 1.
                Progress = (int)(++_counter % _numberOfElements);
            }, null);

        }
    }
}
