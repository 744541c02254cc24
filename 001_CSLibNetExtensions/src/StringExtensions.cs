using System;
using CSLib.Net.Annotations;

namespace CSLib.Net.Extensions
{
	[UsedImplicitly(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers)]
	public static class StringExtensions
	{
		#region IsNullOrWhiteSpace

		/// <summary>
		/// Indicates whether the specified string is null, empty, or consists only of white-space characters.
		/// </summary>
		/// <param name="value">The string to test.</param>
		/// <returns>
		/// true if the value parameter is null or System.String.Empty, or if value consists
		/// exclusively of white-space characters.
		/// </returns>
		[AssertionMethod]
		public static bool IsNullOrWhiteSpace([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] this string value)
		{
			// An extension call compiles to a static call. On a null s, s.IsNullOrWhiteSpace()
			// therefore returns true instead of throwing. White space is as char.IsWhiteSpace
			// defines it, so "\t\n" returns true.
			return string.IsNullOrWhiteSpace(value);
		}

		#endregion IsNullOrWhiteSpace

		#region Format

		/// <summary>
		/// Replaces the format item in a specified System.String with the text equivalent
		/// of the value of a corresponding System.Object instance in a specified array, using the
		/// invariant culture.
		/// </summary>
		/// <param name="format">A string to copy to the result, replacing any format items that it contains with text equivalents of the values of corresponding objects in args.</param>
		/// <param name="arguments">An object array that contains zero or more objects to format and copy to the result.</param>
		/// <returns>A copy of format in which the format items have been replaced by the System.String equivalents of the corresponding instances of System.Object in args.</returns>
		[StringFormatMethod("format")]
		public static string FormatInvariant([NotNull]this string format, [CanBeNull] params object[] arguments)
		{
			// The result does not depend on the thread's current culture: "{0:N1}" with 1234.5
			// always gives "1,234.5". string.Format throws FormatException when a placeholder
			// index is not less than the number of arguments.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, arguments);
		}

		/// <summary>
		/// Replaces the format item in a specified System.String with the text equivalent
		/// of the value of a corresponding System.Object instance in a specified array, using
		/// the specified format provider.
		/// </summary>
		/// <param name="format">A string to copy to the result, replacing any format items that it contains with text equivalents of the values of corresponding objects in args.</param>
		/// <param name="formatProvider">An object that supplies culture-specific formatting information.</param>
		/// <param name="arguments">An object array that contains zero or more objects to format and copy to the result.</param>
		/// <returns>A copy of format in which the format items have been replaced by the System.String equivalents of the corresponding instances of System.Object in args.</returns>
		[StringFormatMethod("format")]
		public static string Format([NotNull]this string format, [NotNull]IFormatProvider formatProvider, [CanBeNull] params object[] arguments)
		{
			// The given provider decides how numbers and dates are written, so the same call can
			// produce different text under different cultures. FormatInvariant gives output that
			// does not depend on culture.
			return string.Format(formatProvider, format, arguments);
		}

		#endregion Format

	}
}
