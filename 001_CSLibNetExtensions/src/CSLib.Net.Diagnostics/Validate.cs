using System;
using CSLib.Net.Annotations;

namespace CSLib.Net.Diagnostics
{
    /// <summary>
    /// Argument validation that stays in force in every build.
    /// </summary>
    public static class Validate
    {
        /// <exception cref="ArgumentNullException"><paramref name="argument"/> is null.</exception>
        public static void ArgumentNotNull([CanBeNull] object argument, [NotNull, InvokerParameterName] string argumentName)
        {
            Assert.ArgumentNotNull(argument, argumentName);
        }

        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is empty or white space.</exception>
        public static void ArgumentNotNullOrWhiteSpace([CanBeNull] string value, [NotNull, InvokerParameterName] string argumentName)
        {
            ArgumentNotNull(value, argumentName);
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentOutOfRangeException(argumentName, value, "The value must not be empty or white space.");
            }
        }
    }
}
