/*
 * Builds preview view models for curves defined by a single velocity over a duration.
 * CreatePreview passes SamplePoints as the sampling delegate with the property names "velocity"
 * and "duration". SamplePoints reads them, builds a LinearCurveFunction and normalizes the sampled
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
    internal abstract class LinearNumericalCurvePreviewFactory<T> : CurvePreviewFactory
    {
        protected LinearNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(
                curve,
                SamplePoints,
                Dispatcher,
                "velocity", "duration");
        }

        private IEnumerable<Point> SamplePoints(IWidget curve)
        {
            var durationInMs = curve.GetIntPropertyValue("duration").Value;

            // A zero or negative duration returns no points, so velocity is never read.
            if (durationInMs <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            var velocity = GetPlainValue<T>("velocity", curve);

            var curveFunction = new LinearCurveFunction(velocity);
            // Only 2 samples are requested, against 20 or 60 in the sibling factories.
            var points = CurveSampler.SampleCurve(2, durationInMs, curveFunction).ToList();
            return PointNormalizer.NormalizePoints(points);
        }
    }
}
