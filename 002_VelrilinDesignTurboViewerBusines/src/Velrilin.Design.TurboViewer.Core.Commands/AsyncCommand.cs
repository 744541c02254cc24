using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore.Core;

namespace Velrilin.Design.TurboViewer.Core.Commands
{
    /// <summary>
    /// A command whose handler runs on a worker thread. The handler hands changes of bound state
    /// to the main thread through ReportProgress. Executed is raised on the worker once the handler
    /// has returned, unless CancelCommand ran in the meantime.
    /// </summary>
    public class AsyncCommand : CommandBase
    {
        private CommandBase _cancelCommand;
        private volatile bool _isCancelled;
        private int _runningCount;

        public AsyncCommand(Action<object[]> execute)
            : base(execute)
        {
        }

        public CommandBase CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new CommandBase(args => _isCancelled = true)); }
        }

        /// <summary>
        /// True while a handler started by this command is running.
        /// </summary>
        public bool IsExecuting
        {
            get { return Volatile.Read(ref _runningCount) > 0; }
        }

        public override void DoExecute(params object[] args)
        {
            _isCancelled = false;
            Interlocked.Increment(ref _runningCount);
            Task.Run(() =>
            {
                try
                {
                    Run(args);
                }
                finally
                {
                    Interlocked.Decrement(ref _runningCount);
                }

                if (!_isCancelled)
                {
                    OnExecuted();
                }
            });
        }

        /// <summary>
        /// Queues the action to the main thread through the MvvmCross dispatcher.
        /// </summary>
        public void ReportProgress(Action action)
        {
            MvxSingleton<IMvxMainThreadDispatcher>.Instance.RequestMainThreadAction(action);
        }
    }
}
