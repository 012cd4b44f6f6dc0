using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported through MEF so the linear preview for 32-bit integer values is found among the curve
    /// preview factories.
    /// </summary>
    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearIntegerCurvePreviewFactory : LinearNumericalCurvePreviewFactory<int>
    {
        [ImportingConstructor]
        public LinearIntegerCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfLinearCurveS32"; }
        }
    }
}
