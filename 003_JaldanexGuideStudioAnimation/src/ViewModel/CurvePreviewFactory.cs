using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Base of the curve preview factories: a factory answers to the curves whose type name is its
    /// <see cref="CurveType"/>.
    /// </summary>
    internal abstract class CurvePreviewFactory : ICurvePreviewFactory
    {
        /// <summary>
        /// Creates the factory; previews sample again on <paramref name="dispatcher"/>.
        /// </summary>
        protected CurvePreviewFactory(IDispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        /// <summary>The dispatcher the previews update on.</summary>
        protected IDispatcher Dispatcher { get; }

        /// <summary>The type name of the curves the factory draws.</summary>
        protected abstract string CurveType { get; }

        /// <inheritdoc />
        public bool CanCreatePreview(IWidget curve)
        {
            return curve.WidgetType?.DefaultName == CurveType;
        }

        /// <inheritdoc />
        public abstract ICurvePreviewViewModel CreatePreview(IWidget curve);

        /// <summary>
        /// The value of the curve's property, read as <typeparamref name="T"/> (float or int) and
        /// widened to double.
        /// </summary>
        protected double GetPlainValue<T>(string propertyName, IWidget curve)
        {
            return typeof(T) == typeof(float)
                ? curve.GetFloatPropertyValue(propertyName).Value
                : curve.GetIntPropertyValue(propertyName).Value;
        }
    }
}
