using System;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The drawing of a curve in its track; disposing it stops following the curve.
    /// </summary>
    internal interface ICurvePreviewViewModel : IDisposable
    {
    }
}
