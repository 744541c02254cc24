/*
 * Checks the assertion extensions: each failing check throws, and a passing one returns quietly.
 * Condition, number and collection checks throw AssertionException, while argument checks throw
 * ArgumentNullException or ArgumentException.
 */
using System;
using System.Collections.Generic;
using AssertionException = CSLib.Net.Diagnostics.AssertionException;
using CSLib.Net.Extensions;
using Xunit;

namespace TurboViewer.Tests
{
    public class AssertionTests
    {
        [Fact]
        public void FalseConditionThrowsWithFormattedMessage()
        {
            // The message is a format string filled in with the arguments: "value {0} too small"
            // with 1 gives "value 1 too small".
            var ex = Assert.Throws<AssertionException>(() => (1 > 2).AssertIsTrue("value {0} too small", 1));
            Assert.Equal("value 1 too small", ex.Message);
            (2 > 1).AssertIsTrue("never thrown");
        }

        [Fact]
        public void NumericAndCollectionAssertionsThrowWhenExpectationFails()
        {
            Assert.Throws<AssertionException>(() => 0.AssertIsGreaterThanZero("must be positive"));
            // AssertNotContains fails because the list already holds 2.
            Assert.Throws<AssertionException>(() => new List<int> { 1, 2 }.AssertNotContains(2, "duplicate"));
            Assert.Throws<AssertionException>(() => CollectionAssertionExtensions.AllElementsAreUnique(new[] { 3, 3 }, "not unique"));
            // Distinct elements pass, so this call returns without throwing.
            CollectionAssertionExtensions.AllElementsAreUnique(new[] { 3, 4 }, "not unique");
        }

        [Fact]
        public void ArgumentChecksThrowArgumentExceptions()
        {
            Assert.Throws<ArgumentNullException>(() => ((object)null).AssertArgumentNotNull("value"));
            // A string holding only a space fails the whitespace check.
            Assert.Throws<ArgumentException>(() => " ".AssertArgumentNotNullOrWhiteSpace("value"));
        }
    }
}
