using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported through MEF so the linear interpolation preview for float values is found among the curve
    /// preview factories.
    /// </summary>
    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearInterpolationFloatCurvePreviewFactory : LinearInterpolationNumericalCurvePreviewFactory<float>
    {
        [ImportingConstructor]
        public LinearInterpolationFloatCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfLinearInterpolationCurveFloat"; }
        }
    }
}
