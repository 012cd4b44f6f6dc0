using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.StandardTypes.Property
{
    /// <summary>
    /// Typed reads of a widget's property values.
    /// </summary>
    public static class PropertyValueExtensions
    {
        /// <summary>
        /// The property's value as an int, or null when the widget has no such property.
        /// </summary>
        public static int? GetIntPropertyValue(this IWidget widget, string propertyName)
        {
            return widget.GetPropertyValue(new PropertyName(propertyName))?.Get<int?>();
        }

        /// <summary>
        /// The property's value as a float, or null when the widget has no such property.
        /// </summary>
        public static float? GetFloatPropertyValue(this IWidget widget, string propertyName)
        {
            return widget.GetPropertyValue(new PropertyName(propertyName))?.Get<float?>();
        }

        /// <summary>
        /// The property's list value with items of type <typeparamref name="T"/>, or null when the widget has no such property.
        /// </summary>
        public static IList<T> GetListFromProperty<T>(this IWidget widget, string propertyName)
        {
            return widget.GetPropertyValue(new PropertyName(propertyName))?.Get<IList<T>>();
        }

        private sealed class PropertyName : IWidgetPropertyHandle
        {
            public PropertyName(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public Elements.IModelPart Parent => null;
        }
    }
}
