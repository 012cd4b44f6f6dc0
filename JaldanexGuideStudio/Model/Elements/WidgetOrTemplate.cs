using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// A widget, a template or a template instance as the source or target of an animation. Equal when
    /// the elements are the same.
    /// </summary>
    public class WidgetOrTemplate
    {
        private WidgetOrTemplate(INamedModelElement element)
        {
            Element = element;
        }

        /// <summary>
        /// The widget or template.
        /// </summary>
        public INamedModelElement Element { get; }

        /// <summary>
        /// Wraps a widget.
        /// </summary>
        public static WidgetOrTemplate FromWidget(IWidget widget)
        {
            return FromElement(widget);
        }

        /// <summary>
        /// Wraps a template.
        /// </summary>
        public static WidgetOrTemplate FromTemplate(IWidgetTemplate template)
        {
            return FromElement(template);
        }

        /// <summary>
        /// Wraps a widget or template; null for null.
        /// </summary>
        public static WidgetOrTemplate FromElement(INamedModelElement element)
        {
            return element == null ? null : new WidgetOrTemplate(element);
        }

        /// <summary>
        /// Equal when both wrap the same element.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is WidgetOrTemplate other && Equals(Element, other.Element);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Element.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Element.Name;
        }
    }
}
