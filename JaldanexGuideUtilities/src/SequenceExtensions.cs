using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Extensions of sequences.
    /// </summary>
    public static class SequenceExtensions
    {
        /// <summary>
        /// Returns true if <paramref name="source"/> is null or has no element.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
