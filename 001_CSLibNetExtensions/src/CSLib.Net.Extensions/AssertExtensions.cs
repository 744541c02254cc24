using CSLib.Net.Annotations;
using CSLib.Net.Diagnostics;

namespace CSLib.Net.Extensions
{
    /// <summary>
    /// The check behind the numeric assertion extensions.
    /// </summary>
    public static class AssertExtensions
    {
        /// <summary>
        /// Throws an <see cref="AssertionException"/> when the expectation does not hold.
        /// </summary>
        [AssertionMethod]
        [StringFormatMethod("messageFormat")]
        public static void AssertValue([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsTrue(condition, messageFormat, messageArguments);
        }
    }
}
