using System;

namespace Velrilin.Design.TurboViewer.Core.Commands
{
    /// <summary>
    /// A command that runs on the calling thread. It is enabled while CanExecute is true and the
    /// optional predicate agrees; setting CanExecute tells bound controls at once.
    /// </summary>
    public class Command : CommandBase
    {
        private readonly Func<object, bool> _canExecute;
        private bool _isEnabled = true;

        public Command(Action<object[]> execute, Func<object, bool> canExecute = null)
            : base(execute)
        {
            _canExecute = canExecute;
        }

        public bool CanExecute
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// A toggle state the owner keeps for tools that a second press switches off.
        /// </summary>
        public bool InvertedExecute { get; set; }

        protected override bool CanExecuteCore(object parameter)
        {
            return _isEnabled && (_canExecute == null || _canExecute(parameter));
        }
    }
}
