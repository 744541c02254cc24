/*
 * Computes each expectation with LINQ or IDictionary, then hands the bool to Assert.IsTrue or
 * Assert.IsFalse. Those throw AssertionException with the formatted message when the expectation
 * fails. The Any-based checks stop at the first element that decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLib.Net.Annotations;

namespace CSLib.Net.Diagnostics
{
    /// <summary>
    /// Collection assertions: each method throws an <see cref="AssertionException"/> when its expectation fails.
    /// </summary>
    public static class CollectionAssert
    {
        public static void IsNotEmpty<T>([NotNull] IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Any stops at the first element, so only the start of a lazy sequence is read.
            Assert.IsTrue(collection.Any(), messageFormat, messageArguments);
        }

        public static void IsEmpty<T>([NotNull] IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsFalse(collection.Any(), messageFormat, messageArguments);
        }

        public static void Contains<T>([NotNull] IEnumerable<T> collection, T item, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Enumerable.Contains uses the collection's own Contains when the collection
            // implements ICollection<T>. Otherwise it compares with the default equality comparer.
            Assert.IsTrue(collection.Contains(item), messageFormat, messageArguments);
        }

        public static void Contains<T>([NotNull] IEnumerable<T> collection, [NotNull] Func<T, bool> predicate, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsTrue(collection.Any(predicate), messageFormat, messageArguments);
        }

        public static void ContainsKey<TKey, TValue>([NotNull] IDictionary<TKey, TValue> dictionary, TKey key, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsTrue(dictionary.ContainsKey(key), messageFormat, messageArguments);
        }

        public static void NotContains<T>([NotNull] IEnumerable<T> collection, T item, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsFalse(collection.Contains(item), messageFormat, messageArguments);
        }

        public static void NotContains<T>([NotNull] IEnumerable<T> collection, [NotNull] Func<T, bool> predicate, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsFalse(collection.Any(predicate), messageFormat, messageArguments);
        }

        public static void NotContains<TKey, TValue>([NotNull] IDictionary<TKey, TValue> dictionary, TKey key, TValue value, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // Checks the key together with its value as one pair. For a Dictionary<TKey,TValue>,
            // the check fails only when the key is present with an equal value, so the same key
            // holding a different value passes.
            Assert.IsFalse(dictionary.Contains(new KeyValuePair<TKey, TValue>(key, value)), messageFormat, messageArguments);
        }

        public static void NotContainsKey<TKey, TValue>([NotNull] IDictionary<TKey, TValue> dictionary, TKey key, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            Assert.IsFalse(dictionary.ContainsKey(key), messageFormat, messageArguments);
        }

        public static void AllElementsAreUnique<T>([NotNull] IEnumerable<T> collection, [NotNull] string messageFormat, [CanBeNull] params object[] messageArguments)
        {
            // HashSet.Add returns false for an element it already holds, and the set uses the
            // default equality comparer.
            var seen = new HashSet<T>();
            // All stops at the first false, so for [1, 2, 1] the check fails on the third element
            // without reading further.
            Assert.IsTrue(collection.All(seen.Add), messageFormat, messageArguments);
        }
    }
}
