using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Creates the previews of the curves of one curve type.
    /// </summary>
    internal interface ICurvePreviewFactory
    {
        /// <summary>
        /// True when the factory draws curves of the type of <paramref name="curve"/>.
        /// </summary>
        bool CanCreatePreview(IWidget curve);

        /// <summary>
        /// Creates the preview of <paramref name="curve"/>; it follows the curve's values.
        /// </summary>
        ICurvePreviewViewModel CreatePreview(IWidget curve);
    }
}
