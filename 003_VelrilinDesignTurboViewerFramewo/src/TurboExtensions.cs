/*
 * Four overloads find the position of the element nearest a target in a sequence of long, int,
 * double or float values. Each one enumerates once, numbers elements with a counter incremented
 * inside the query, and keeps the first element with the smallest absolute difference. An empty
 * sequence returns int.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework
{
    public static class TurboExtensions
    {
        /// <summary>
        /// Returns the index of the closest value in the collection.
        /// </summary>
        public static int ClosestIndexTo(this IEnumerable<long> collection, long target)
        {
            // int.MaxValue remains the result when no element's difference falls below the
            // starting minimum, which includes the empty sequence.
            var closestIndex = int.MaxValue;
            var minDifference = long.MaxValue;
            var index = 0;

            // index++ runs as each element is projected, so Index equals its position. For 10, 20,
            // 14 with target 16, the differences 6, 4, 2 give index 2.
            foreach (var differenceAndIndex in from element in collection
                                               let difference = Math.Abs(element - target)
                                               select new
                                               {
                                                   // element - target wraps on overflow, and Math.Abs
                                                   // throws OverflowException when the difference is
                                                   // long.MinValue.
                                                   Difference = difference,
                                                   Index = index++
                                               })
            {
                // Skipping equal differences keeps the earliest tie: for 10 and 20 with target 15
                // both differ by 5, and index 0 is returned.
                if (minDifference <= differenceAndIndex.Difference)
                    continue;

                minDifference = differenceAndIndex.Difference;
                closestIndex = differenceAndIndex.Index;
            }

            return closestIndex;
        }

        /// <summary>
        /// Returns the index of the closest value in the collection.
        /// </summary>
        public static int ClosestIndexTo(this IEnumerable<int> collection, int target)
        {
            var closestIndex = int.MaxValue;
            var minDifference = int.MaxValue;
            var index = 0;

            // The difference is computed in long, so extremes such as int.MinValue against
            // int.MaxValue cannot overflow.
            foreach (var differenceAndIndex in from element in collection
                                               let difference = Math.Abs((long)element - target)
                                               select new
                                               {
                                                   Difference = difference,
                                                   Index = index++
                                               })
            {
                if (minDifference <= differenceAndIndex.Difference)
                    continue;

                // The cast cannot lose data, because only differences below int.MaxValue get past
                // the check above.
                minDifference = (int)differenceAndIndex.Difference;
                closestIndex = differenceAndIndex.Index;
            }

            return closestIndex;
        }

        /// <summary>
        /// Returns the index of the closest value in the collection.
        /// </summary>
        public static int ClosestIndexTo(this IEnumerable<double> collection, double target)
        {
            var closestIndex = int.MaxValue;
            var minDifference = double.MaxValue;
            var index = 0;

            foreach (var differenceAndIndex in from doubleElem in collection
                                               let element = (double)doubleElem
                                               let difference = Math.Abs(element - target)
                                               select new
                                                   {
                                                       Difference = difference,
                                                       Index = index++
                                                   })
            {
                // A NaN difference passes this check because every comparison with NaN is false,
                // and each later element then replaces it for the same reason.
                if (minDifference <= differenceAndIndex.Difference)
                    continue;

                minDifference = differenceAndIndex.Difference;
                closestIndex = differenceAndIndex.Index;
            }

            return closestIndex;
        }

        /// <summary>
        /// Returns the index of the closest value in the collection.
        /// </summary>
        public static int ClosestIndexTo(this IEnumerable<float> collection, float target)
        {
            var closestIndex = int.MaxValue;
            var minDifference = double.MaxValue;
            var index = 0;

            foreach (var differenceAndIndex in from floatElem in collection
                                               let element = (float)floatElem
                                               let difference = Math.Abs(element - target)
                                               select new
                                               {
                                                   
                                                   Difference = difference,
                                                   Index = index++
                                               })
            {
                if (minDifference <= differenceAndIndex.Difference)
                    continue;

                // The difference is computed in float and widened to double only for storage, so
                // its precision is that of float.
                minDifference = differenceAndIndex.Difference;
                closestIndex = differenceAndIndex.Index;
            }

            return closestIndex;
        }
    }
}
