namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// A group of results; each category exists once and is compared by reference.
    /// </summary>
    public class SearchCategory
    {
        /// <summary>
        /// Creates a category.
        /// </summary>
        public SearchCategory(string name, string tooltip, object iconKey = null)
        {
            Name = name;
            Tooltip = tooltip;
            IconKey = iconKey;
        }

        /// <summary>
        /// Gets the shown name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the plural noun that names the results, e.g. in "Hide views".
        /// </summary>
        public string Tooltip { get; }

        /// <summary>
        /// Gets the key of the icon, or null.
        /// </summary>
        public object IconKey { get; }
    }
}
