using System;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    partial class CloudFileTransferProcess
    {
        private readonly object _eventsLock = new object();
        private EventHandler _completed;
        private EventHandler _failed;
        private bool? _hasFailed;

        /// <summary>
        /// A handler added after the transfer ended is called at once when the transfer completed,
        /// so a transfer that ends before its starter subscribes still reports.
        /// </summary>
        public event EventHandler Completed
        {
            add { AddHandler(ref _completed, value, false); }
            remove { lock (_eventsLock) _completed -= value; }
        }

        /// <summary>
        /// A handler added after the transfer ended is called at once when the transfer failed.
        /// </summary>
        public event EventHandler Failed
        {
            add { AddHandler(ref _failed, value, true); }
            remove { lock (_eventsLock) _failed -= value; }
        }

        private void AddHandler(ref EventHandler handlers, EventHandler handler, bool forFailure)
        {
            lock (_eventsLock)
            {
                if (_hasFailed == null)
                {
                    handlers += handler;
                    return;
                }
            }

            if (_hasFailed == forFailure)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ends the transfer and calls the handlers of its outcome.
        /// </summary>
        private void Raise(bool failed)
        {
            EventHandler handlers;
            lock (_eventsLock)
            {
                _hasFailed = failed;
                handlers = failed ? _failed : _completed;
            }

            if (handlers != null)
            {
                handlers(this, EventArgs.Empty);
            }
        }
    }
}
