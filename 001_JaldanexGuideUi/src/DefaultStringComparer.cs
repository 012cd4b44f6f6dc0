using System.Collections;

namespace Jaldanex.Guide.Ui
{
    /// <summary>
    /// The natural string order for items of any type, compared by their <see cref="object.ToString"/>.
    /// </summary>
    public static class DefaultStringComparer
    {
        /// <summary>
        /// Compares two items by the natural order of their strings.
        /// </summary>
        public static IComparer DefaultInstance { get; } = new DefaultStringComparer<object>(o => o?.ToString());
    }
}
