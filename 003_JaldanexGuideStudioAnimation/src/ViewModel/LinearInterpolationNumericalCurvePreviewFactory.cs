/*
 * Builds preview view models for curves that interpolate linearly from a start value to an end
 * value over a duration. CreatePreview hands SamplePoints to a CurvePreviewViewModel as the
 * sampling delegate, along with the property names "start", "end" and "duration". SamplePoints
 * reads those properties, samples a LinearInterpolationCurveFunction 20 times and normalizes the
 * points.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal abstract class LinearInterpolationNumericalCurvePreviewFactory<T> : CurvePreviewFactory
    {
        protected LinearInterpolationNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(
                curve,
                SamplePoints,
                Dispatcher,
                "start", "end", "duration");
        }

        private IEnumerable<Point> SamplePoints(IWidget curve)
        {
            var durationInMs = curve.GetIntPropertyValue("duration").Value;

            // A zero or negative duration yields an empty point list, and start and end are never
            // read.
            if (durationInMs <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            var startValue = GetPlainValue<T>("start", curve);
            var endValue = GetPlainValue<T>("end", curve);

            var curveFunction = new LinearInterpolationCurveFunction(startValue, endValue, durationInMs);
            var points = CurveSampler.SampleCurve(20, durationInMs, curveFunction).ToList();
            return PointNormalizer.NormalizePoints(points);
        }
    }
}
