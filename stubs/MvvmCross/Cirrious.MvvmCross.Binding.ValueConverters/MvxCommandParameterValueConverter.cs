// Stand-in for MvvmCross's MvxCommandParameterValueConverter and MvxWrappingCommand: the "CommandParameter"
// converter, which hands a bound command the converter parameter, as in "Click Command, Converter=CommandParameter,
// ConverterParameter=x".
using System;
using System.Globalization;
using System.Windows.Input;
using Cirrious.CrossCore.Converters;

namespace Cirrious.MvvmCross.Binding.ValueConverters
{
    public class MvxCommandParameterValueConverter : MvxValueConverter<ICommand, ICommand>
    {
        protected override ICommand Convert(ICommand value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new MvxWrappingCommand(value, parameter);
        }
    }

    /// <summary>
    /// Asks and runs the wrapped command with its own parameter, whatever parameter the view gives.
    /// </summary>
    public class MvxWrappingCommand : ICommand
    {
        private readonly ICommand _wrapped;
        private readonly object _parameter;

        public MvxWrappingCommand(ICommand wrapped, object parameter)
        {
            _wrapped = wrapped;
            _parameter = parameter;
        }

        public event EventHandler CanExecuteChanged
        {
            add { _wrapped.CanExecuteChanged += value; }
            remove { _wrapped.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _wrapped.CanExecute(_parameter);
        }

        public void Execute(object parameter)
        {
            _wrapped.Execute(_parameter);
        }
    }
}
