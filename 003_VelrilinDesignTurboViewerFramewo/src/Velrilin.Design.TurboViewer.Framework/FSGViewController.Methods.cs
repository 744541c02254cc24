/*
 * Each method names an Enumerable overload through a lambda whose object-typed arguments only pick
 * the overload. GetGenericMethodDefinition then strips those type arguments so the caller can
 * close the method over the real element and key types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// The Enumerable methods that the filter, sort and group expressions call, as generic method
    /// definitions.
    /// </summary>
    public partial class FSGViewController<TSource>
    {
        private static MethodInfo WhereMethod()
        {
            // The Func<object, bool> argument picks the plain predicate overload, not the one that
            // also takes an index.
            return MethodOf(() => Enumerable.Where(default(IEnumerable<object>), default(Func<object, bool>))).GetGenericMethodDefinition();
        }

        private static MethodInfo OrderByMethod()
        {
            return MethodOf(() => Enumerable.OrderBy(default(IEnumerable<object>), default(Func<object, object>))).GetGenericMethodDefinition();
        }

        private static MethodInfo OrderByDescendingMethod()
        {
            return MethodOf(() => Enumerable.OrderByDescending(default(IEnumerable<object>), default(Func<object, object>))).GetGenericMethodDefinition();
        }

        private static MethodInfo ThenByMethod()
        {
            // ThenBy and ThenByDescending take an IOrderedEnumerable, so they can only follow an
            // OrderBy or OrderByDescending call.
            return MethodOf(() => Enumerable.ThenBy(default(IOrderedEnumerable<object>), default(Func<object, object>))).GetGenericMethodDefinition();
        }

        private static MethodInfo ThenByDescendingMethod()
        {
            return MethodOf(() => Enumerable.ThenByDescending(default(IOrderedEnumerable<object>), default(Func<object, object>))).GetGenericMethodDefinition();
        }

        private static MethodInfo GroupByMethod()
        {
            // The one-selector overload: it groups by key with no element selector or comparer.
            return MethodOf(() => Enumerable.GroupBy(default(IEnumerable<object>), default(Func<object, object>))).GetGenericMethodDefinition();
        }
    }
}
