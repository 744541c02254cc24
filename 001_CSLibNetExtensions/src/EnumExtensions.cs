using System;
using CSLib.Net.Annotations;

namespace CSLib.Net.Extensions
{
    /// <summary>
    /// Extension methods for enums.
    /// </summary>
    [UsedImplicitly(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers)]
    public static class EnumExtensions
    {
        /// <summary>
        /// Checks if the flag is set on an enum.
        /// </summary>
        /// <param name="value">The enum to check.</param>
        /// <param name="valueToCheck">The flag to check.</param>
        /// <returns>True if the flag is set, otherwise false.</returns>
        public static bool HasFlag([NotNull] this Enum value, [NotNull] Enum valueToCheck)
        {
            // Member lookup prefers the instance method Enum.HasFlag over this extension, so this
            // calls the framework method rather than recursing. That method throws when the two
            // enums differ in type.
            return value.HasFlag(valueToCheck);
        }
    }
}
