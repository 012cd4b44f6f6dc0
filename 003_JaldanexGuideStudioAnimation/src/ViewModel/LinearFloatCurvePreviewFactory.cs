using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported through MEF so the linear preview for float values is found among the curve
    /// preview factories.
    /// </summary>
    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearFloatCurvePreviewFactory : LinearNumericalCurvePreviewFactory<float>
    {
        [ImportingConstructor]
        public LinearFloatCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfLinearCurveFloat"; }
        }
    }
}
