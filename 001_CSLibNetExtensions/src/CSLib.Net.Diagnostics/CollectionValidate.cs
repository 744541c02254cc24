using System;
using System.Collections.Generic;
using System.Linq;
using CSLib.Net.Annotations;

namespace CSLib.Net.Diagnostics
{
    /// <summary>
    /// Collection validation that stays in force in every build.
    /// </summary>
    public static class CollectionValidate
    {
        /// <exception cref="InvalidOperationException">An element of <paramref name="collection"/> matches <paramref name="predicate"/>.</exception>
        public static void NotContains<T>([NotNull] IEnumerable<T> collection, [NotNull] Func<T, bool> predicate, [NotNull] string message)
        {
            if (collection.Any(predicate))
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
