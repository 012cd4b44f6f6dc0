namespace Jaldanex.Guide.Studio.Misc
{
    /// <summary>
    /// The text a list is filtered by; the empty query lets everything pass.
    /// </summary>
    public class FilterQuery
    {
        /// <summary>
        /// Creates the query for <paramref name="text"/> (surrounding blanks are ignored).
        /// </summary>
        public FilterQuery(string text)
        {
            Text = text?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// The text searched for.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// True when the query lets everything pass.
        /// </summary>
        public bool IsEmpty => Text.Length == 0;
    }

    /// <summary>
    /// A piece of a highlighted text: a match of the filter or the text between matches.
    /// </summary>
    public class HighlightedTextPart
    {
        /// <summary>
        /// Creates a piece.
        /// </summary>
        public HighlightedTextPart(string text, bool isMatch)
        {
            Text = text;
            IsMatch = isMatch;
        }

        /// <summary>
        /// The text of the piece.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// True when the piece matches the filter.
        /// </summary>
        public bool IsMatch { get; }
    }
}
