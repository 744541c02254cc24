// Stand-in for the reflection helpers of MvvmCross's binding engine: finding bound properties and events, adapting values.
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Cirrious.MvvmCross.Binding.Bindings
{
    public static class MvxReflection
    {
        /// <summary>
        /// The public instance property of that name declared lowest in the hierarchy, so that a property hiding
        /// an inherited one wins; null when there is none.
        /// </summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo property = current.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the action whenever the event fires, whatever its handler type; returns the handler for RemoveEventHandler.
        /// </summary>
        public static Delegate Subscribe(object target, EventInfo eventInfo, Action<object, object> action)
        {
            MethodInfo invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression sender = parameters.Length > 0 ? Expression.Convert(parameters[0], typeof(object)) : (Expression)Expression.Constant(null);
            Expression args = parameters.Length > 1 ? Expression.Convert(parameters[1], typeof(object)) : (Expression)Expression.Constant(null);
            Expression body = Expression.Invoke(Expression.Constant(action), sender, args);
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Block(body, Expression.Default(invoke.ReturnType));
            }
            Delegate handler = Expression.Lambda(eventInfo.EventHandlerType, body, parameters).Compile();
            eventInfo.AddEventHandler(target, handler);
            return handler;
        }

        /// <summary>
        /// Makes the value fit the type: null becomes the type's default, anything becomes its text for a string,
        /// texts and numbers become enums, and convertible values are converted.
        /// </summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                return value is string ? Enum.Parse(target, (string)value, true) : Enum.ToObject(target, value);
            }
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }
    }
}
