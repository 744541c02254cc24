// Stand-in for MvvmCross's MvxFullBinding and its target bindings: one "Target Source" link between a view and its data context.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.Attributes;

namespace Cirrious.MvvmCross.Binding.Bindings
{
    /// <summary>
    /// A target property gets the source value (through the converter, if any) whenever the source changes; when
    /// the platform names a change event for it, the target's value goes back to the source when that event fires.
    /// A target that is an event, not a property, runs the source's ICommand (through the converter, if any) when
    /// it fires (CanExecute, then Execute with null), and the platform may name a bool property of the target that
    /// follows CanExecute.
    /// </summary>
    public sealed class MvxBinding : IDisposable
    {
        private readonly object _target;
        private readonly MvxBindingDescription _description;
        private readonly IMvxValueConverter _converter;
        private readonly PropertyInfo _targetProperty;
        private readonly EventInfo _targetEvent;
        private readonly EventInfo _changeEvent;
        private readonly PropertyInfo _enabledProperty;
        private readonly MvxSourcePath _source;
        private Delegate _targetEventHandler;
        private Delegate _changeEventHandler;
        private ICommand _command;
        private bool _updatingTarget;
        private bool _updatingSource;

        /// <param name="changeEventName">The target's event that tells its bound property changed; null for one way.</param>
        /// <param name="enabledPropertyName">For an event target: the target's bool property set from CanExecute, or null.</param>
        public MvxBinding(object target, MvxBindingDescription description, IMvxValueConverter converter,
            string changeEventName, string enabledPropertyName)
        {
            _target = target;
            _description = description;
            _converter = converter;
            Type targetType = target.GetType();
            _targetProperty = MvxReflection.FindProperty(targetType, description.TargetName);
            if (_targetProperty == null || !_targetProperty.CanWrite)
            {
                _targetProperty = null;
                _targetEvent = targetType.GetEvent(description.TargetName);
                if (_targetEvent == null)
                {
                    throw new InvalidOperationException("Binding target " + description.TargetName + " is neither a writable property nor an event of " + targetType.FullName);
                }
                _targetEventHandler = MvxReflection.Subscribe(target, _targetEvent, (s, e) => OnTargetEvent());
                if (enabledPropertyName != null)
                {
                    _enabledProperty = MvxReflection.FindProperty(targetType, enabledPropertyName);
                }
            }
            else if (changeEventName != null)
            {
                _changeEvent = targetType.GetEvent(changeEventName);
                if (_changeEvent != null)
                {
                    _changeEventHandler = MvxReflection.Subscribe(target, _changeEvent, (s, e) => OnTargetChanged());
                }
            }
            _source = new MvxSourcePath(description.SourcePath);
            _source.Changed += OnSourceChanged;
        }

        /// <summary>
        /// Setting it re-reads the source and updates the target.
        /// </summary>
        public object DataContext
        {
            get { return _source.Root; }
            set { _source.Root = value; }
        }

        public void Dispose()
        {
            _source.Dispose();
            if (_targetEventHandler != null)
            {
                _targetEvent.RemoveEventHandler(_target, _targetEventHandler);
                _targetEventHandler = null;
            }
            if (_changeEventHandler != null)
            {
                _changeEvent.RemoveEventHandler(_target, _changeEventHandler);
                _changeEventHandler = null;
            }
            if (_command != null)
            {
                _command.CanExecuteChanged -= OnCanExecuteChanged;
                _command = null;
            }
            if (_targetProperty != null && _targetProperty.GetCustomAttribute<MvxSetToNullAfterBindingAttribute>() != null)
            {
                _targetProperty.SetValue(_target, null);
            }
        }

        /// <summary>
        /// With no data context the target keeps what the layout gave it; a path that cannot be followed gives
        /// the target null (its type's default).
        /// </summary>
        private void OnSourceChanged()
        {
            if (_source.Root == null || _updatingSource)
            {
                return;
            }
            object value;
            _source.TryGetValue(out value);
            if (_converter != null)
            {
                value = _converter.Convert(value, _targetEvent != null ? typeof(ICommand) : _targetProperty.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (_targetEvent != null)
            {
                SetCommand(value as ICommand);
                return;
            }
            _updatingTarget = true;
            try
            {
                _targetProperty.SetValue(_target, MvxReflection.ConvertTo(value, _targetProperty.PropertyType));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                Mvx.Error("Binding {0} {1}: cannot set {2}: {3}", _description.TargetName, _description.SourcePath, value, e.Message);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetChanged()
        {
            if (_updatingTarget || _source.Root == null)
            {
                return;
            }
            object value = _targetProperty.GetValue(_target);
            if (_converter != null)
            {
                value = _converter.ConvertBack(value, typeof(object), _description.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            _updatingSource = true;
            try
            {
                _source.SetValue(value);
            }
            finally
            {
                _updatingSource = false;
            }
        }

        private void OnTargetEvent()
        {
            ICommand command = _command;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void SetCommand(ICommand command)
        {
            if (_command != null)
            {
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            }
            _command = command;
            if (_command != null)
            {
                _command.CanExecuteChanged += OnCanExecuteChanged;
            }
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (_enabledProperty != null)
            {
                ICommand command = _command;
                _enabledProperty.SetValue(_target, command != null && command.CanExecute(null));
            }
        }
    }
}
