/*
 * A plain ICommand whose handler receives the bound control's parameter directly, where
 * CommandBase wraps it in an array. An optional predicate answers CanExecute.
 */
using System;
using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.Framework.Commands
{
    /// <summary>
    /// A command that runs on the calling thread and hands its single parameter to the handler.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always executable. With one, the parameter is
            // passed straight to it.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// The predicate is not re-evaluated on its own, so call this after its inputs change to
        /// make bound controls query CanExecute again.
        /// </summary>
        public void NotifyCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
