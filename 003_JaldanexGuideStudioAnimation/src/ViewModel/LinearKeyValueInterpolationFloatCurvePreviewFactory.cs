using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported through MEF so the linear key-value interpolation preview for float values is found among the curve
    /// preview factories.
    /// </summary>
    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearKeyValueInterpolationFloatCurvePreviewFactory : LinearKeyValueInterpolationNumericalCurvePreviewFactory<float>
    {
        [ImportingConstructor]
        public LinearKeyValueInterpolationFloatCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfLinearKeyValueInterpolationCurveFloat"; }
        }
    }
}
