using System;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Misc
{
    /// <summary>
    /// Filtering of names by a <see cref="FilterQuery"/>: a name passes when it contains the query's text,
    /// ignoring case.
    /// </summary>
    public static class FilterUtils
    {
        /// <summary>
        /// True when <paramref name="text"/> passes <paramref name="query"/>.
        /// </summary>
        public static bool Filter(string text, FilterQuery query)
        {
            return query == null || query.IsEmpty
                   || (text ?? string.Empty).IndexOf(query.Text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when the element's name passes <paramref name="query"/>.
        /// </summary>
        public static bool Filter(this INamedModelElement element, FilterQuery query)
        {
            return Filter(element.Name, query);
        }

        /// <summary>
        /// Cuts <paramref name="text"/> into pieces, each match of <paramref name="query"/> a piece of its own.
        /// </summary>
        public static IList<HighlightedTextPart> HighlightFilter(string text, FilterQuery query)
        {
            text = text ?? string.Empty;
            var parts = new List<HighlightedTextPart>();
            var start = 0;
            if (query != null && !query.IsEmpty)
            {
                int index;
                while ((index = text.IndexOf(query.Text, start, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    if (index > start)
                    {
                        parts.Add(new HighlightedTextPart(text.Substring(start, index - start), false));
                    }

                    parts.Add(new HighlightedTextPart(text.Substring(index, query.Text.Length), true));
                    start = index + query.Text.Length;
                }
            }

            if (start < text.Length || parts.Count == 0)
            {
                parts.Add(new HighlightedTextPart(text.Substring(start), false));
            }

            return parts;
        }
    }
}
