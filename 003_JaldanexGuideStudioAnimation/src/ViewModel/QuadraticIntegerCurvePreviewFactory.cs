/*
 * Exported through MEF as the integer variant of the quadratic curve preview factory; it supplies
 * only its curve type string and passes the imported dispatcher to the base.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    [Export(typeof(ICurvePreviewFactory))]
    internal class QuadraticIntegerCurvePreviewFactory : QuadraticNumericalCurvePreviewFactory<int>
    {
        [ImportingConstructor]
        public QuadraticIntegerCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfQuadraticCurveS32"; }
        }
    }
}
