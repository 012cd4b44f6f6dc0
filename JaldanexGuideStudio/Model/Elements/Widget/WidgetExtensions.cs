using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    /// <summary>
    /// Look-ups on widgets.
    /// </summary>
    public static class WidgetExtensions
    {
        /// <summary>
        /// True when the widget is drawn (not an animation, curve or other logic widget); false for null.
        /// </summary>
        public static bool IsVisualWidget(this IWidget widget)
        {
            return (widget?.WidgetType as WidgetType)?.IsVisual ?? false;
        }

        /// <summary>
        /// The topmost widget of the container's widget tree (the container itself when it is the top).
        /// </summary>
        public static IWidget GetRootWidget(this IPropertyContainer container)
        {
            var widget = container as IWidget;
            while (widget?.Parent is IWidget parent)
            {
                widget = parent;
            }

            return widget;
        }

        /// <summary>
        /// The template whose tree holds the widget, or null.
        /// </summary>
        public static IWidgetTemplate GetRootTemplate(this IWidget widget)
        {
            return widget?.GetNearest<IWidgetTemplate>();
        }
    }

    /// <summary>
    /// Sets layout values of widgets.
    /// </summary>
    public class WidgetHelper
    {
        /// <summary>
        /// Sets the widget's position property values; works on detached widgets too.
        /// </summary>
        public void SetPosition(IWidget widget, int x, int y)
        {
            var element = (Widget)widget;
            element.SetPropertyValue("x", new Value.ModelValue(BuiltInTypes.Int32, x));
            element.SetPropertyValue("y", new Value.ModelValue(BuiltInTypes.Int32, y));
        }
    }
}
