/*
 * Builds preview view models for slow-start curves running from a start value to an end value over
 * a duration. CreatePreview passes SamplePoints as the sampling delegate with the property names
 * "start", "end" and "duration". SamplePoints reads both values as doubles, builds a
 * SlowStartCurveFunction from them and the duration, samples it 20 times and normalizes the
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
    internal abstract class SlowStartNumericalCurvePreviewFactory<T> : CurvePreviewFactory
    {
        protected SlowStartNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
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

            // A zero or negative duration yields no points, and start and end are never read.
            if (durationInMs <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            double startValue = GetPlainValue<T>("start", curve);
            double endValue = GetPlainValue<T>("end", curve);

            var curveFunction = new SlowStartCurveFunction(startValue, endValue, durationInMs);
            var points = CurveSampler.SampleCurve(20, durationInMs, curveFunction).ToList();
            return PointNormalizer.NormalizePoints(points);
        }
    }
}
