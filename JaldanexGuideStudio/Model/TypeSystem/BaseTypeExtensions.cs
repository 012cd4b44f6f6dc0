using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.TypeSystem.BaseTypes
{
    /// <summary>
    /// Look-ups by the base kind of a widget.
    /// </summary>
    public static class BaseTypeExtensions
    {
        /// <summary>
        /// True when the widget is a view.
        /// </summary>
        public static bool IsView(this IWidget widget)
        {
            return widget is IView;
        }

        /// <summary>
        /// The view that holds the widget (the widget itself when it is one), or null.
        /// </summary>
        public static IWidget GetView(this IWidget widget)
        {
            return widget.GetNearest<IView>();
        }
    }
}
