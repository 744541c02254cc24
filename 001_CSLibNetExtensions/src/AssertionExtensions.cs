using System.Diagnostics;
using CSLib.Net.Annotations;
using CSLib.Net.Diagnostics;

namespace CSLib.Net.Extensions
{
    /// <summary>
    /// Utility class for code assertions.
    /// </summary>
    /// <remarks>
    /// The contacts represented by these methods are documentation for design decisions that should otherwise be represented
    /// in external documentation or in code comments. By using this class as a precondition check you add to the
    /// self-documenting nature of the code.
    /// </remarks>
    [UsedImplicitly(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers)]
    [DebuggerStepThrough]
    [DebuggerNonUserCode]
    public static class AssertionExtensions
    {
        #region Methods

        /// <summary>
        /// Asserts that the condition is false and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="condition">The condition to assert.</param>
        /// <param name="messageFormat">The detailed message the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the condition is not false.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsFalse([AssertionCondition(AssertionConditionType.IS_FALSE)] this bool condition, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Because of Conditional("DEBUG"), callers compiled without DEBUG drop this call
            // entirely. The condition and the message arguments are then never evaluated, so those
            // expressions must not have side effects the program relies on.
            Assert.IsFalse(condition, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the condition is true and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="condition">The condition to assert.</param>
        /// <param name="messageFormat">The message of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the condition is not true.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsTrue([AssertionCondition(AssertionConditionType.IS_TRUE)] this bool condition, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // As an extension on bool, a check reads as the expression followed by its message.
            // The IS_TRUE annotation tells analyzers that code after this call may assume the
            // condition held.
            Assert.IsTrue(condition, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is null and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="value">The object to check.</param>
        /// <param name="messageFormat">The message of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is not null.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNull([AssertionCondition(AssertionConditionType.IS_NULL)][CanBeNull] this object value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // A null receiver is the passing case here. Extension syntax still works on null
            // because the call is static and never dereferences the receiver.
            Assert.IsNull(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is not null and throws an assertion exception if it is.
        /// </summary>
        /// <param name="value">The object to test.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The list of objects to replace the string markers with the format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is null.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this object value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // A null receiver reaches this method instead of failing at the call site, since
            // extension methods compile to static calls. The documented assertion failure comes
            // from Assert.IsNotNull.
            Assert.IsNotNull(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is null or empty and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="value">The object to check.</param>
        /// <param name="messageFormat">The message of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the detailed message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is neither null nor empty.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNullOrEmpty([CanBeNull] this string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // As documented, only null or empty text passes. Use AssertIsNullOrWhiteSpace when
            // text made only of whitespace should also count as having no content.
            Assert.IsNullOrEmpty(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is null, empty or whitespace and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="value">The object to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the detailed message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is neither null, empty nor just whitespace.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNullOrWhiteSpace([CanBeNull] this string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Text made only of whitespace passes here as well as null and empty. The check is
            // gone entirely in builds without DEBUG.
            Assert.IsNullOrWhiteSpace(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is not null or empty and throws an assertion exception if it is.
        /// </summary>
        /// <param name="value">The object to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the detailed message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is null or empty.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNotNullOrEmpty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The IS_NOT_NULL annotation covers only the null half of this check. Analyzers learn
            // nothing about emptiness from it.
            Assert.IsNotNullOrEmpty(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the value is not null, empty, or whitespace and throws an assertion exception if it is.
        /// </summary>
        /// <param name="value">The object to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be for the detailed message format.</param>
        /// <exception cref="AssertionException">The exception is thrown if the value is null, empty or just whitespace.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNotNullOrWhiteSpace([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this string value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Analyzers are told only that the value is not null afterwards. The empty and
            // whitespace parts remain a runtime check that exists only in debug builds.
            Assert.IsNotNullOrWhiteSpace(value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the object is of a specified type and throws an assertion exception if it is not.
        /// </summary>
        /// <param name="instance">The instance to be tested.</param>
        /// <param name="type">The type to test the instance is.</param>
        /// <param name="messageFormat">The detailed message of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsOfType(this object instance, [NotNull] System.Type type, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The type is a runtime argument rather than a generic parameter, so it can be chosen
            // dynamically. With no AssertionMethod attribute, analyzers draw no conclusion about
            // the instance after this call.
            Assert.IsOfType(instance, type, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that the argument cannot be null and throws an ArgumentNullException if it is.
        /// </summary>
        /// <param name="argument">The instance to check.</param>
        /// <param name="argumentName">The name of the argument that is being checked.</param>
        /// <exception cref="ArgumentNullException">Throws an ArgumentNullException is the instance is null.</exception>
        [AssertionMethod]
        [Conditional("DEBUG")]
        public static void AssertArgumentNotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this object argument, [NotNull, InvokerParameterName] string argumentName)
        {
            // Unlike the message-based methods, this one documents an ArgumentNullException that
            // carries argumentName. Being conditional too, it performs no check in builds without
            // DEBUG, so a null argument there fails wherever it is later used.
            Assert.ArgumentNotNull(argument, argumentName);
        }

        /// <summary>
        /// Asserts that the instance cannot be null or empty and throws an ArgumentException if it is.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="argumentName">The name of the argument that is being checked.</param>
        [AssertionMethod]
        [Conditional("DEBUG")]
        public static void AssertArgumentNotNullOrEmpty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this string value, [NotNull, InvokerParameterName] string argumentName)
        {
            // InvokerParameterName lets tools check that argumentName matches a parameter of the
            // calling method. A renamed parameter is then flagged if the string is left stale.
            Assert.ArgumentNotNullOrEmpty(value, argumentName);
        }

        /// <summary>
        /// Asserts that the instance cannot be null, empty or whitespace and throws an ArgumentException if it is.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="argumentName">The name of the argument that is being checked.</param>
        [AssertionMethod]
        [Conditional("DEBUG")]
        public static void AssertArgumentNotNullOrWhiteSpace([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this string value, [NotNull, InvokerParameterName] string argumentName)
        {
            // As with the other argument checks, the whole call disappears without DEBUG,
            // including evaluation of the value expression and of argumentName.
            Assert.ArgumentNotNullOrWhiteSpace(value, argumentName);
        }

        #endregion
    }
}
