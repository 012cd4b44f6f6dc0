using Jaldanex.Guide.Ui.Virtualization;
using System.Windows;
using System.Windows.Interactivity;
using Point = System.Windows.Point;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    /// Specifies the horizontal placement of an anchored overlay.
    /// </summary>
    public enum HorizontalPlacement
    {
        /// <summary>
        /// Places the overlay to the left of its anchor.
        /// </summary>
        Left,
        Right,
        Center
    }

    /// <summary>
    /// Specifies the vertical placement of an anchored overlay.
    /// </summary>
    public enum VerticalPlacement
    {
        /// <summary>
        /// Places the overlay above its anchor.
        /// </summary>
        Top,
        Bottom,
        Center
    }
}
