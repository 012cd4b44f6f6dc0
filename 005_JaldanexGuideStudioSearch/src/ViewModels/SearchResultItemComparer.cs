/*
 * Orders search result items by Name through WinApi.StrCmpLogicalW, the Windows logical comparison
 * that compares runs of digits by numeric value, so "Item2" sorts before "Item10".
 */
using System.Collections;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchResultItemComparer : IComparer
    {
        /// <summary>
        /// A shared instance; the comparer holds no state, so one object serves every sort.
        /// </summary>
        public static readonly IComparer Instance = new SearchResultItemComparer();

        public int Compare(object x, object y)
        {
            var result1 = x as SearchResultItemViewModel;
            var result2 = y as SearchResultItemViewModel;

            // Any pair where either side is not a result item, including null, compares as equal.
            if (result1 == null || result2 == null)
            {
                return 0;
            }

            return WinApi.StrCmpLogicalW(result1.Name, result2.Name);
        }
    }
}
