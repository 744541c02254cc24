using System;
using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.Core.Commands
{
    /// <summary>
    /// A command whose handler takes the arguments as an array: a bound control's single parameter
    /// arrives as its first element, and code passes any number through DoExecute. Executed is
    /// raised once the handler has run.
    /// </summary>
    public class CommandBase : ICommand
    {
        private readonly Action<object[]> _execute;

        public CommandBase(Action<object[]> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public event EventHandler<CommandEventArgs> Executed;

        public void Execute(object parameter)
        {
            DoExecute(parameter);
        }

        public virtual void DoExecute(params object[] args)
        {
            _execute(args);
            OnExecuted();
        }

        public void NotifyCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecuteCore(parameter);
        }

        protected virtual bool CanExecuteCore(object parameter)
        {
            return true;
        }

        protected void Run(object[] args)
        {
            _execute(args);
        }

        protected void OnExecuted()
        {
            var handler = Executed;
            if (handler != null)
            {
                handler(this, new CommandEventArgs());
            }
        }

        public class CommandEventArgs : EventArgs
        {
        }
    }
}
