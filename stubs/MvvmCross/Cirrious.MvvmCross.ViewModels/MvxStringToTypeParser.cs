// Stand-in for MvvmCross's MvxStringToTypeParser and ToSimplePropertyDictionary: navigation parameters to strings and back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    /// <summary>
    /// Converts navigation parameters to strings and back, using the invariant culture.
    /// ToSimplePropertyDictionary turns an object's public readable, non-indexed properties of the
    /// types TypeSupported accepts into a name-to-string dictionary through ToInvariantString, and
    /// copies a string dictionary as it is. ReadValue parses such a string into a target type and
    /// gives that type's default on null text, on empty text for a nullable type, or when parsing
    /// fails.
    /// </summary>
    public static class MvxStringToTypeParser
    {
        public static bool TypeSupported(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) || type.IsEnum || type.IsPrimitive || type == typeof(decimal)
                   || type == typeof(Guid) || type == typeof(DateTime);
        }

        public static string ToInvariantString(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            var formattable = value as IFormattable;
            return formattable != null && !(value is Enum) ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        /// <summary>
        /// A text that does not parse gives the type's default value and an error trace.
        /// </summary>
        public static object ReadValue(string text, Type targetType, string fieldOrParameterName)
        {
            Type underlying = Nullable.GetUnderlyingType(targetType);
            if (text == null || (underlying != null && text.Length == 0))
            {
                return DefaultOf(targetType);
            }
            Type type = underlying ?? targetType;
            try
            {
                if (type == typeof(string))
                {
                    return text;
                }
                if (type.IsEnum)
                {
                    return Enum.Parse(type, text, true);
                }
                if (type == typeof(Guid))
                {
                    return Guid.Parse(text);
                }
                if (type == typeof(DateTime))
                {
                    return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
            {
                Mvx.Error("Failed to parse '{0}' as {1} for {2}", text, type.Name, fieldOrParameterName);
                return DefaultOf(targetType);
            }
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    public static class MvxSimplePropertyDictionaryExtensionMethods
    {
        /// <summary>
        /// One entry per public readable instance property whose type the parser reads back; a string
        /// dictionary is copied as it is; null gives an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> ToSimplePropertyDictionary(this object input)
        {
            var result = new Dictionary<string, string>();
            if (input == null)
            {
                return result;
            }
            var dictionary = input as IDictionary<string, string>;
            if (dictionary != null)
            {
                foreach (KeyValuePair<string, string> pair in dictionary)
                {
                    result[pair.Key] = pair.Value;
                }
                return result;
            }
            foreach (PropertyInfo property in input.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (!MvxStringToTypeParser.TypeSupported(property.PropertyType))
                {
                    Mvx.Trace("Skipping navigation parameter {0} of type {1}", property.Name, property.PropertyType.Name);
                    continue;
                }
                result[property.Name] = MvxStringToTypeParser.ToInvariantString(property.GetValue(input));
            }
            return result;
        }
    }
}
