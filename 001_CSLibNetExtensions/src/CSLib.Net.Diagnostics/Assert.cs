/*
 * Checks conditions and throws AssertionException with a message when one fails. Each condition
 * method reduces its test to a bool and passes it to IsTrue, which calls Fail only when the bool
 * is false. The Argument methods instead throw ArgumentNullException or ArgumentException carrying
 * the parameter name. Fail formats the message with the invariant culture only when arguments are
 * given.
 */
using System;
using System.Globalization;
using CSLib.Net.Annotations;

namespace CSLib.Net.Diagnostics
{
    /// <summary>
    /// Code assertions: each method throws an <see cref="AssertionException"/> (or an argument exception for the argument checks) when its expectation fails.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool condition, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            if (!condition)
            {
                Fail(messageFormat, messageArguments);
            }
        }

        public static void IsFalse(bool condition, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Negates the condition so that IsTrue's single failure path serves both directions.
            IsTrue(!condition, messageFormat, messageArguments);
        }

        public static void IsNull([CanBeNull] object value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            IsTrue(value == null, messageFormat, messageArguments);
        }

        public static void IsNotNull([CanBeNull] object value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            IsTrue(value != null, messageFormat, messageArguments);
        }

        public static void IsNullOrEmpty([CanBeNull] string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Passes for null and for zero-length strings only. A string of spaces fails here but
            // passes IsNullOrWhiteSpace.
            IsTrue(string.IsNullOrEmpty(value), messageFormat, messageArguments);
        }

        public static void IsNullOrWhiteSpace([CanBeNull] string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            IsTrue(string.IsNullOrWhiteSpace(value), messageFormat, messageArguments);
        }

        public static void IsNotNullOrEmpty([CanBeNull] string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            IsFalse(string.IsNullOrEmpty(value), messageFormat, messageArguments);
        }

        public static void IsNotNullOrWhiteSpace([CanBeNull] string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            IsFalse(string.IsNullOrWhiteSpace(value), messageFormat, messageArguments);
        }

        public static void IsOfType([CanBeNull] object instance, [NotNull] Type type, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // IsInstanceOfType is false for a null instance, so a null instance always fails. An
            // instance of a derived or implementing type passes.
            IsTrue(type.IsInstanceOfType(instance), messageFormat, messageArguments);
        }

        public static void ArgumentNotNull([CanBeNull] object argument, [NotNull] string argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ArgumentNotNullOrEmpty([CanBeNull] string value, [NotNull] string argumentName)
        {
            // The null check runs first, so Length below is never read on null. Null gets
            // ArgumentNullException and zero length gets ArgumentException.
            ArgumentNotNull(value, argumentName);
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", argumentName);
            }
        }

        public static void ArgumentNotNullOrWhiteSpace([CanBeNull] string value, [NotNull] string argumentName)
        {
            ArgumentNotNull(value, argumentName);
            // Null is already rejected here, so this rejects zero-length strings and strings made
            // only of white space, such as three spaces.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("The value must not be empty or white space.", argumentName);
            }
        }

        internal static void Fail([NotNull] string messageFormat, [CanBeNull] object[] messageArguments)
        {
            // With no arguments the format is used verbatim, so braces in the message are not
            // parsed. With arguments, "Index {0}" and 3 give "Index 3", formatted the same way
            // under every culture.
            var message = messageArguments == null || messageArguments.Length == 0
                              ? messageFormat
                              : string.Format(CultureInfo.InvariantCulture, messageFormat, messageArguments);
            throw new AssertionException(message);
        }
    }
}
