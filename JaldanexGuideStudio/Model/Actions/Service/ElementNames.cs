using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>
    /// Names for new elements among their siblings.
    /// </summary>
    internal static class ElementNames
    {
        /// <summary>
        /// <paramref name="stem"/> with the lowest number from 1 on that no name in <paramref name="takenNames"/> has.
        /// </summary>
        public static string GetFreeName(string stem, IEnumerable<string> takenNames)
        {
            var taken = new HashSet<string>(takenNames.Where(n => n != null));
            var number = 1;
            while (taken.Contains(stem + number))
            {
                number++;
            }

            return stem + number;
        }
    }
}
