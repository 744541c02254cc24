// Stand-in for MvvmCross's binding descriptions and their parser: the text of an MvxBind attribute,
// "Target Source[, Converter=Name[, ConverterParameter=x]][; Target2 Source2 ...]".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Cirrious.MvvmCross.Binding.Bindings
{
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }

        /// <summary>
        /// A property of the data context, a dotted path of properties, or "" for the data context itself.
        /// </summary>
        public string SourcePath { get; set; }

        public string ConverterName { get; set; }

        public object ConverterParameter { get; set; }
    }

    public static class MvxBindingDescriptionParser
    {
        /// <summary>
        /// A source of "." or none means the data context itself. ConverterParameter is a quoted string,
        /// true/false, null, a number, or else the plain text.
        /// </summary>
        public static IList<MvxBindingDescription> Parse(string text)
        {
            var result = new List<MvxBindingDescription>();
            foreach (string part in Split(text, ';'))
            {
                List<string> items = Split(part, ',');
                string head = items[0].Trim();
                if (head.Length == 0)
                {
                    continue;
                }
                int space = IndexOfWhiteSpace(head);
                string source = space < 0 ? "" : head.Substring(space).Trim();
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? head : head.Substring(0, space),
                    SourcePath = source == "." ? "" : source
                };
                for (int i = 1; i < items.Count; i++)
                {
                    int equals = items[i].IndexOf('=');
                    if (equals < 0)
                    {
                        throw new FormatException("Expected Key=Value in binding '" + part.Trim() + "'");
                    }
                    string key = items[i].Substring(0, equals).Trim();
                    string value = items[i].Substring(equals + 1).Trim();
                    switch (key)
                    {
                        case "Converter":
                            description.ConverterName = Unquote(value);
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = ReadValue(value);
                            break;
                        // Only Converter and ConverterParameter are read here, and any other key,
                        // such as Mode or FallbackValue, throws a FormatException in this stub,
                        // whereas MvvmCross's Swiss binding syntax accepts those options.
                        default:
                            throw new FormatException("Unknown binding option '" + key + "' in '" + part.Trim() + "'");
                    }
                }
                result.Add(description);
            }
            return result;
        }

        private static int IndexOfWhiteSpace(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private static object ReadValue(string value)
        {
            if (IsQuoted(value))
            {
                return Unquote(value);
            }
            switch (value)
            {
                case "true":
                    return true;
                case "false":
                    return false;
                case "null":
                    return null;
            }
            long whole;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
            {
                return whole;
            }
            double real;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
            {
                return real;
            }
            return value;
        }

        private static bool IsQuoted(string value)
        {
            return value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0];
        }

        private static string Unquote(string value)
        {
            return IsQuoted(value) ? value.Substring(1, value.Length - 2) : value;
        }

        /// <summary>
        /// Splits on the separator outside quotes.
        /// </summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
