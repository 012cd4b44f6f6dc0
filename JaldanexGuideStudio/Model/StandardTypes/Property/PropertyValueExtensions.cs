using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Value;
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
            return GetValue(widget, propertyName)?.Get<int?>();
        }

        /// <summary>
        /// The property's value as a float, or null when the widget has no such property.
        /// </summary>
        public static float? GetFloatPropertyValue(this IWidget widget, string propertyName)
        {
            return GetValue(widget, propertyName)?.Get<float?>();
        }

        /// <summary>
        /// The property's list value with items of type <typeparamref name="T"/>, or null when the widget has no such property.
        /// </summary>
        public static IList<T> GetListFromProperty<T>(this IWidget widget, string propertyName)
        {
            return GetValue(widget, propertyName)?.Get<IList<T>>();
        }

        private static ModelValue GetValue(IWidget widget, string propertyName)
        {
            return ((Widget)widget).FindProperty(propertyName)?.Value;
        }
    }
}
