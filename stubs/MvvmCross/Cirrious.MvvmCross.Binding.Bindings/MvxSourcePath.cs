// Stand-in for MvvmCross's source bindings (MvxPropertyInfoSourceBinding chains): follows a dotted property path from the data context.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.Binding.Bindings
{
    /// <summary>
    /// Raises Changed when the root is set or any object on the path says that the next property on the path changed.
    /// </summary>
    public sealed class MvxSourcePath : IDisposable
    {
        private readonly string[] _segments;
        private readonly List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> _subscriptions =
            new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();
        private object _root;

        public MvxSourcePath(string path)
        {
            _segments = string.IsNullOrEmpty(path) ? new string[0] : path.Split('.');
        }

        public event Action Changed;

        public object Root
        {
            get { return _root; }
            set
            {
                _root = value;
                OnPathChanged();
            }
        }

        /// <summary>
        /// False when the root or an object on the way is null, or a property on the path does not exist or throws.
        /// </summary>
        public bool TryGetValue(out object value)
        {
            value = _root;
            foreach (string segment in _segments)
            {
                if (value == null)
                {
                    return false;
                }
                PropertyInfo property = MvxReflection.FindProperty(value.GetType(), segment);
                if (property == null || !property.CanRead)
                {
                    Mvx.Warning("Binding: no readable property {0} on {1}", segment, value.GetType().Name);
                    value = null;
                    return false;
                }
                if (!TryRead(property, value, out value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the last property of the path; does nothing when the path ends on the data context itself or
        /// cannot be followed.
        /// </summary>
        public void SetValue(object value)
        {
            if (_segments.Length == 0)
            {
                return;
            }
            object owner = _root;
            for (int i = 0; i < _segments.Length - 1 && owner != null; i++)
            {
                PropertyInfo step = MvxReflection.FindProperty(owner.GetType(), _segments[i]);
                owner = step == null ? null : step.GetValue(owner);
            }
            if (owner == null)
            {
                return;
            }
            PropertyInfo property = MvxReflection.FindProperty(owner.GetType(), _segments[_segments.Length - 1]);
            if (property == null || !property.CanWrite)
            {
                Mvx.Warning("Binding: no writable property {0} on {1}", _segments[_segments.Length - 1], owner.GetType().Name);
                return;
            }
            property.SetValue(owner, MvxReflection.ConvertTo(value, property.PropertyType));
        }

        public void Dispose()
        {
            Unsubscribe();
            Changed = null;
        }

        private void OnPathChanged()
        {
            Unsubscribe();
            object current = _root;
            foreach (string segment in _segments)
            {
                if (current == null)
                {
                    break;
                }
                var notifying = current as INotifyPropertyChanged;
                if (notifying != null)
                {
                    string name = segment;
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                        {
                            OnPathChanged();
                        }
                    };
                    notifying.PropertyChanged += handler;
                    _subscriptions.Add(new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(notifying, handler));
                }
                PropertyInfo property = MvxReflection.FindProperty(current.GetType(), segment);
                if (property == null || !property.CanRead || !TryRead(property, current, out current))
                {
                    current = null;
                }
            }
            Action changed = Changed;
            if (changed != null)
            {
                changed();
            }
        }

        /// <summary>
        /// A getter that throws gives no value, with a warning, as MvvmCross's property source bindings do.
        /// </summary>
        private static bool TryRead(PropertyInfo property, object owner, out object value)
        {
            try
            {
                value = property.GetValue(owner);
                return true;
            }
            catch (TargetInvocationException e)
            {
                Mvx.Warning("Binding: reading {0} on {1} failed: {2}", property.Name, owner.GetType().Name, e.InnerException.Message);
                value = null;
                return false;
            }
        }

        private void Unsubscribe()
        {
            foreach (KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler> subscription in _subscriptions)
            {
                subscription.Key.PropertyChanged -= subscription.Value;
            }
            _subscriptions.Clear();
        }
    }
}
