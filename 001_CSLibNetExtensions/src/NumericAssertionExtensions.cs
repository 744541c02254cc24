/*
 * Debug-only guard checks for numbers. Each extension method evaluates one comparison of its
 * receiver against zero, another value, or NaN. It then passes the result, the message format and
 * the arguments to AssertExtensions.AssertValue, which decides what a failed check does. Every
 * method carries Conditional("DEBUG"), so the compiler removes each call, along with the
 * evaluation of its arguments, from builds where DEBUG is not defined; a check must therefore
 * never hold side effects the program needs. Overloads per numeric type keep each comparison in
 * the receiver's own type. The methods share no state and can be called in any order.
 */
using System.Diagnostics;
using CSLib.Net.Annotations;

namespace CSLib.Net.Extensions
{
    /// <summary>
    /// DebuggerNonUserCode and DebuggerStepThrough make the debugger step over these one-line
    /// wrappers instead of entering them. UsedImplicitly with WithMembers keeps analyzers from
    /// reporting the class and its members as unused.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerStepThrough]
    [UsedImplicitly(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers)]
    public static class NumericAssertionExtensions
    {
        //Greater
        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterThanZero(this int value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // For int, 0 yields false and 1 yields true. int.MinValue simply yields false, since
            // only a comparison is done and nothing can overflow.
            AssertExtensions.AssertValue(value > 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterThanZero(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // NaN compares false with every value, so a NaN receiver fails this and every other
            // ordered check on float. Negative zero also fails, because -0f > 0 is false.
            AssertExtensions.AssertValue(value > 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterThanZero(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The literal 0 becomes 0.0 and the test is exact, not tolerance based, so even
            // double.Epsilon passes.
            AssertExtensions.AssertValue(value > 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterThanZero(this decimal value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Decimal compares by numeric value regardless of scale, so 0.00m counts as zero and
            // fails, while 0.01m passes.
            AssertExtensions.AssertValue(value > 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterThanZero(this uint value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // A uint is never negative, so this check amounts to value != 0: 0u fails and every
            // other value up to uint.MaxValue passes.
            AssertExtensions.AssertValue(value > 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualToZero(this int value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Zero passes here, unlike in the strict variant, and -1 fails. In DEBUG builds each
            // call still builds the params array and boxes any value-type arguments.
            AssertExtensions.AssertValue(value >= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualToZero(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Negative zero passes because -0f >= 0 is true, positive infinity passes, and NaN
            // fails.
            AssertExtensions.AssertValue(value >= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualToZero(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // double.NegativeInfinity fails and double.PositiveInfinity passes, since the
            // infinities order below and above every finite value.
            AssertExtensions.AssertValue(value >= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualToZero(this decimal value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Decimal has no NaN or infinity, so only the sign decides: -0.0001m fails and 0m
            // passes.
            AssertExtensions.AssertValue(value >= 0, messageFormat, messageArguments);
        }

        //Less
        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThanZero(this int value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Mirror of the greater-than-zero check: 0 fails, while -1 and int.MinValue pass.
            AssertExtensions.AssertValue(value < 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThanZero(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // -0f fails here because negative zero equals zero under this comparison, even though
            // its sign bit is set.
            AssertExtensions.AssertValue(value < 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThanZero(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // NaN fails here as well, so a NaN value fails both this check and
            // AssertIsGreaterOrEqualToZero.
            AssertExtensions.AssertValue(value < 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThanZero(this decimal value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value < 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualToZero(this int value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Inclusive bound: 0 passes and 1 fails.
            AssertExtensions.AssertValue(value <= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualToZero(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // NaN fails even this inclusive check, so NaN cannot pass any of the sign checks on
            // float or double.
            AssertExtensions.AssertValue(value <= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualToZero(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value <= 0, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualToZero(this decimal value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value <= 0, messageFormat, messageArguments);
        }

        //Greater
        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreater(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The receiver is the left operand: 5.AssertIsGreater(5, ...) fails and
            // 6.AssertIsGreater(5, ...) passes.
            AssertExtensions.AssertValue(value > valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreater(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // float holds about seven significant digits: 16777217f rounds to 16777216f, so
            // comparing those two literals fails the strict check.
            AssertExtensions.AssertValue(value > valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreater(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The comparison is exact: (0.1 + 0.2).AssertIsGreater(0.3, ...) passes, because the
            // double sum is 0.30000000000000004.
            AssertExtensions.AssertValue(value > valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreater(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Decimal adds such fractions exactly: 0.1m + 0.2m equals 0.3m, so the same comparison
            // fails here.
            AssertExtensions.AssertValue(value > valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreater(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // A receiver computed as a subtraction wraps in an unchecked context: 1u - 2u is
            // 4294967295, which passes against almost any bound.
            AssertExtensions.AssertValue(value > valueToCompareWith, messageFormat, messageArguments);
        }

        //Less
        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThan(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Typical index bound: with a count of 3, index 2 passes and index 3 fails.
            AssertExtensions.AssertValue(value < valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThan(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value < valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThan(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // NaN on either side makes the comparison false, so the check fails.
            AssertExtensions.AssertValue(value < valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThan(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value < valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessThan(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // No uint is less than 0u, so any call with 0u as the bound fails.
            AssertExtensions.AssertValue(value < valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualTo(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Equal values pass: 3.AssertIsLessOrEqualTo(3, ...) is true.
            AssertExtensions.AssertValue(value <= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualTo(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value <= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualTo(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value <= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualTo(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value <= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsLessOrEqualTo(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Against uint.MaxValue every receiver passes.
            AssertExtensions.AssertValue(value <= valueToCompareWith, messageFormat, messageArguments);
        }

        //GreaterEqual
        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualTo(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // With a bound of 0, this gives the same result as AssertIsGreaterOrEqualToZero.
            AssertExtensions.AssertValue(value >= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualTo(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value >= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualTo(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value >= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualTo(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value >= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsGreaterOrEqualTo(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // With a bound of 0u this check always passes, since no uint is below zero.
            AssertExtensions.AssertValue(value >= valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreEqual(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value == valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreEqual(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Equality follows IEEE rules: -0f equals 0f, and NaN never equals NaN, so
            // float.NaN.AssertAreEqual(float.NaN, ...) fails.
            AssertExtensions.AssertValue(value == valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreEqual(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Exact equality: (0.1 + 0.2).AssertAreEqual(0.3, ...) fails, because the sum differs
            // in the last bit.
            AssertExtensions.AssertValue(value == valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreEqual(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Scale is ignored: 1.0m equals 1.00m, so this passes.
            AssertExtensions.AssertValue(value == valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreEqual(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value == valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreNotEqual(this int value, int valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value != valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreNotEqual(this float value, float valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // NaN != NaN is true, so a NaN receiver passes against any argument, NaN included.
            AssertExtensions.AssertValue(value != valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreNotEqual(this double value, double valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // 0.0 and -0.0 compare equal, so this check fails for that pair even though their bit
            // patterns differ.
            AssertExtensions.AssertValue(value != valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreNotEqual(this decimal value, decimal valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value != valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertAreNotEqual(this uint value, uint valueToCompareWith, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            AssertExtensions.AssertValue(value != valueToCompareWith, messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsNaN(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // float.IsNaN is used because value == float.NaN is always false, even when value is
            // NaN.
            AssertExtensions.AssertValue(float.IsNaN(value), messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsNaN(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Infinity is not NaN: double.PositiveInfinity fails this check, while 0.0 / 0.0
            // passes.
            AssertExtensions.AssertValue(double.IsNaN(value), messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsNotNaN(this float value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Only NaN fails here; infinities and negative zero pass.
            AssertExtensions.AssertValue(!float.IsNaN(value), messageFormat, messageArguments);
        }

        [Conditional("DEBUG"), StringFormatMethod("messageFormat")]
        public static void AssertIsNotNaN(this double value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // This does not rule out infinity: 1.0 / 0.0 passes.
            AssertExtensions.AssertValue(!double.IsNaN(value), messageFormat, messageArguments);
        }
    }
}
