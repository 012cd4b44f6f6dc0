/*
 * Exported through MEF for the float sinus curve type; the shared base reads frequency and phase
 * as floats either way, so this differs from the integer variant only in its string.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    [Export(typeof(ICurvePreviewFactory))]
    internal class SinusFloatCurvePreviewFactory : SinusNumericalCurvePreviewFactory
    {
        [ImportingConstructor]
        public SinusFloatCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get { return "GtfSinusCurveFloat"; }
        }
    }
}
