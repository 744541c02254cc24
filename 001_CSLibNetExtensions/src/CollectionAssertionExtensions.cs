using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CSLib.Net.Annotations;
using NotNullAttribute = CSLib.Net.Annotations.NotNullAttribute;
using CSLib.Net.Diagnostics;

namespace CSLib.Net.Extensions
{
    /// <summary>
    /// Provides assertion methods for collections.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [UsedImplicitly(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers)]
    [DebuggerStepThrough]
    [DebuggerNonUserCode]
    public static class CollectionAssertionExtensions
    {
        /// <summary>
        /// Asserts that a collection cannot be empty and throws an assertion exception if it is.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsNotEmpty<T>([NotNull] this IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Every method here is conditional on DEBUG, so in other builds a lazily evaluated
            // sequence passed in is never enumerated. In debug builds the check may enumerate it
            // and run a deferred query.
            CollectionAssert.IsNotEmpty(collection, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection is empty and throws an exception if it isn't.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertIsEmpty<T>([NotNull] this IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // On a sequence that can be read only once, such as an iterator, this check may
            // consume items in debug builds only. Code after the assert could then see different
            // contents between configurations.
            CollectionAssert.IsEmpty(collection, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection contains an item.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to check.</param>
        /// <param name="item">The item to check for.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertContains<T>([NotNull] this IEnumerable<T> collection, [NotNull] T item, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // T is inferred from the collection, so item must be of its element type. How two
            // items are judged equal is decided inside CollectionAssert.Contains.
            CollectionAssert.Contains(collection, item, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a dictionary contains a specific key.
        /// </summary>
        /// <typeparam name="TKey">The type of the keys in the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of the values in the dictionary.</typeparam>
        /// <param name="dictionary">The dictionary to assert on.</param>
        /// <param name="key">The key to check exist in the dictionary.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("detailMessageFormat")]
        public static void AssertContainsKey<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull] TKey key, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Taking IDictionary rather than IEnumerable keeps this a check on keys only; the
            // stored values play no part.
            CollectionAssert.ContainsKey(dictionary, key, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection does not contain an item.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to check.</param>
        /// <param name="item">The item to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertNotContains<T>([NotNull] this IEnumerable<T> collection, [NotNull] T item, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // A lambda argument selects the predicate overload further down, because a lambda
            // converts only to the delegate parameter. A plain value selects this item overload.
            CollectionAssert.NotContains(collection, item, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection does not contain a key and value pair.
        /// </summary>
        /// <typeparam name="TKey">The type of the keys in the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of the values in the dictionary.</typeparam>
        /// <param name="dictionary">The dictionary to assert on.</param>
        /// <param name="key">The key to check.</param>
        /// <param name="value">The value to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("detailMessageFormat")]
        public static void AssertNotContains<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull] TKey key, [NotNull] TValue value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // IDictionary is also an IEnumerable of KeyValuePair, so the plain collection
            // overloads apply to it as well. This overload takes the key and the value separately
            // and passes both on.
            CollectionAssert.NotContains(dictionary, key, value, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection does not contain a key.
        /// </summary>
        /// <typeparam name="TKey">The type of the keys in the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of the values in the dictionary.</typeparam>
        /// <param name="dictionary">The dictionary to assert on.</param>
        /// <param name="key">The key to check.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("detailMessageFormat")]
        public static void AssertNotContainsKey<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull] TKey key, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Only the presence of the key matters. Whatever value is stored under it, including
            // null or a default, does not change the outcome.
            CollectionAssert.NotContainsKey(dictionary, key, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection contains an item that conforms to a check.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to assert on.</param>
        /// <param name="predicate">The check to conduct on the items in the collection.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertContains<T>([NotNull] this IEnumerable<T> collection, [NotNull] Func<T, bool> predicate, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // The predicate may run once per element, and only in debug builds. It should
            // therefore have no side effects the program depends on.
            CollectionAssert.Contains(collection, predicate, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that a collection does not contain an item that conforms to a check.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to assert on.</param>
        /// <param name="predicate">The check to conduct on the items in the collection.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AssertNotContains<T>([NotNull] this IEnumerable<T> collection, [NotNull] Func<T, bool> predicate, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // By its stated meaning, an empty collection has no matching item and so satisfies
            // this check.
            CollectionAssert.NotContains(collection, predicate, messageFormat, messageArguments);
        }

        /// <summary>
        /// Asserts that all elements in a collection are unique.
        /// </summary>
        /// <typeparam name="T">The type of item contained in the collection.</typeparam>
        /// <param name="collection">The collection to assert on.</param>
        /// <param name="messageFormat">The message format of the assertion exception.</param>
        /// <param name="messageArguments">The arguments to be formatted into the detailed message.</param>
        [Conditional("DEBUG")]
        [StringFormatMethod("messageFormat")]
        public static void AllElementsAreUnique<T>([NotNull] IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Declared without this, so unlike the other methods here it is called as
            // CollectionAssertionExtensions.AllElementsAreUnique(collection, ...) and not on the
            // collection.
            CollectionAssert.AllElementsAreUnique(collection, messageFormat, messageArguments);
        }
    }
}
