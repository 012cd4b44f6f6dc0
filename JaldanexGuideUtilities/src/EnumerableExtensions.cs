using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Extensions on sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns true if <paramref name="source"/> is null or has no element.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// The position of the first item equal to <paramref name="item"/>, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T item)
        {
            var index = 0;
            foreach (var candidate in source)
            {
                if (Equals(candidate, item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Disposes every item, then the sequence itself when it is disposable.
        /// </summary>
        public static void DisposeEnumerable<T>(this IEnumerable<T> source) where T : IDisposable
        {
            foreach (var item in source)
            {
                item?.Dispose();
            }

            (source as IDisposable)?.Dispose();
        }
    }
}
