/*
 * Builds preview view models for quadratic curves given by an acceleration and a velocity over a
 * duration. CreatePreview passes SamplePoints as the sampling delegate with the three property
 * names. SamplePoints reads both values of type T as doubles, builds a QuadraticCurveFunction and
 * normalizes the sampled points.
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
    internal abstract class QuadraticNumericalCurvePreviewFactory<T> : CurvePreviewFactory
    {
        protected QuadraticNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(
                curve,
                SamplePoints,
                Dispatcher,
                "acceleration", "velocity", "duration");
        }

        private IEnumerable<Point> SamplePoints(IWidget curve)
        {
            var durationInMs = curve.GetIntPropertyValue("duration").Value;

            // Zero or negative durations give an empty preview before acceleration or velocity is
            // read.
            if (durationInMs <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            double acceleration = GetPlainValue<T>("acceleration", curve);
            double velocity = GetPlainValue<T>("velocity", curve);

            var curveFunction = new QuadraticCurveFunction(acceleration, velocity);
            // The sample count is fixed at 60 whatever the duration, so a long curve gets no more
            // points than a short one.
            var points = CurveSampler.SampleCurve(60, durationInMs, curveFunction).ToList();

            return PointNormalizer.NormalizePoints(points);
        }
    }
}
