using System.Collections.Generic;
using System.Windows;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// Samples a curve function over its duration.
    /// </summary>
    public static class CurveSampler
    {
        /// <summary>
        /// <paramref name="sampleCount"/> points evenly spread from 0 to <paramref name="durationInMs"/>, both ends
        /// included (one point at 0 for a count of 1); y is the function's value.
        /// </summary>
        public static IEnumerable<Point> SampleCurve(int sampleCount, int durationInMs, ICurveFunction curveFunction)
        {
            for (var i = 0; i < sampleCount; i++)
            {
                var x = sampleCount == 1 ? 0d : (double)i * durationInMs / (sampleCount - 1);
                yield return new Point(x, curveFunction.GetYValue(x));
            }
        }
    }
}
