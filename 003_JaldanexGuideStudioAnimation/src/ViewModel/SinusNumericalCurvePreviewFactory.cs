/*
 * Builds preview view models for sinus curves described by a frequency and a phase over a
 * duration. SamplePoints, passed to the CurvePreviewViewModel as its sampling delegate, reads both
 * values as floats and builds a SinusCurveFunction. It then scales the sample count with the
 * duration before normalizing the points.
 */
using System;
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
    internal abstract class SinusNumericalCurvePreviewFactory : CurvePreviewFactory
    {
        protected SinusNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(
                curve,
                SamplePoints,
                Dispatcher,
                "frequency", "phase", "duration");
        }

        private IEnumerable<Point> SamplePoints(IWidget curve)
        {
            var durationInMs = curve.GetIntPropertyValue("duration").Value;

            // A zero or negative duration returns no points and skips reading frequency and phase.
            if (durationInMs <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            float frequency = curve.GetFloatPropertyValue("frequency").Value;
            float phase = curve.GetFloatPropertyValue("phase").Value;

            var curveFunction = new SinusCurveFunction(frequency, phase);
            double durationInSeconds = durationInMs / 1000d;
            // Durations under one second still get 30 samples, and longer ones get 30 per second,
            // truncated by the int cast. For example, 2500 ms gives 75 samples, and 1010 ms gives
            // 30.3, which becomes 30.
            double sampleCount = 30 * Math.Max(1d, durationInSeconds); // calculate at least 30 points per second
            var points = CurveSampler.SampleCurve((int)sampleCount, durationInMs, curveFunction).ToList();
            return PointNormalizer.NormalizePoints(points);
        }
    }
}
