namespace Jaldanex.Guide.Studio.Animation.Controls
{
    /// <summary>
    /// A row of a <see cref="TreeGrid"/> that knows its selection, expansion and hover state.
    /// </summary>
    public interface ISelectable
    {
        /// <summary>True when the row is the grid's selected item.</summary>
        bool IsSelected { get; set; }

        /// <summary>True when the row's children are shown.</summary>
        bool IsExpanded { get; set; }

        /// <summary>True while the pointer is over the row's header.</summary>
        bool IsHovered { get; set; }
    }
}
