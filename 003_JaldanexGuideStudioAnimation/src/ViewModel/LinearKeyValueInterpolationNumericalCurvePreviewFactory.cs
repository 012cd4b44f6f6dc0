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
    /// <summary>
    /// Base for previews of key-value curves: a list of times paired with a list of values of type
    /// T, cut off at the duration.
    /// </summary>
    internal abstract class LinearKeyValueInterpolationNumericalCurvePreviewFactory<T> : CurvePreviewFactory
    {
        protected LinearKeyValueInterpolationNumericalCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(
                curve,
                SamplePoints,
                Dispatcher,
                "times", "values", "duration");
        }

        /// <summary>
        /// Values of any numeric T are turned into doubles so the points can be built without
        /// caring about the element type.
        /// </summary>
        private IList<double> GetDoubleListFrom<TU>(IEnumerable<TU> list) => list.Select(input => Convert.ToDouble(input)).ToList();
        private IList<double> GetPlainListValue(string propertyName, IWidget curve) => GetDoubleListFrom(curve.GetListFromProperty<T>(propertyName));

        private IEnumerable<Point> SamplePoints(IWidget curve)
        {
            var duration = curve.GetIntPropertyValue("duration").Value;
            if (duration <= 0)
            {
                return Enumerable.Empty<Point>();
            }

            var times = curve.GetListFromProperty<int>("times");
            var values = GetPlainListValue("values", curve);

            // Only key times up to the duration are used; Zip stops at the shorter list, so extra
            // times or values are dropped.
            var points = times.TakeWhile(t => t <= duration).Zip(values, (t, v) => new Point(t, v)).ToList();

            // Returns empty when no key time lies within the duration, which also covers empty
            // times or values lists.
            if (points.Count == 0)
            {
                return Enumerable.Empty<Point>();
            }

            // extend last point to full duration, if required
            var lastPoint = points.Last();
            // When the last key lies before the end, one point at the duration is added:
            // interpolated toward the next key if one exists, otherwise holding the last value.
            if (lastPoint.X < duration)
            {
                points.Add(
                    points.Count < times.Count && points.Count < values.Count
                    ? CalculateInterpolatedPoint(lastPoint, times, points, values, duration)
                    : new Point(duration, lastPoint.Y));
            }

            // The normalized points are flipped here, unlike in the other previews, because these
            // points are raw values rather than curve-function output.
            var sampledPoints = PointNormalizer.NormalizePoints(points)
                             .Select(p => new Point(p.X, 1 - p.Y)); // invert y coordinates, because the coordinate system of WPF does have its y-axis pointing 
                                                                    // to the bottom, whereas the normalized values expect the y-axis pointing to the top. 
            return sampledPoints;
        }

        /// <summary>
        /// Calculates the interpolated point.
        /// </summary>
        /// <param name="lastPoint">The last point.</param>
        /// <param name="times">The times.</param>
        /// <param name="points">The points.</param>
        /// <param name="values">The values.</param>
        /// <param name="duration">The duration.</param>
        private Point CalculateInterpolatedPoint(Point lastPoint, IList<int> times, IList<Point> points, IList<double> values, int duration)
        {
            // Interpolates between the last kept key and the first key beyond the duration.
            // Example: keys at 0 and 100 ms, duration 50, gives the value halfway between them.
            var x0 = lastPoint.X;
            var x1 = times[points.Count];
            var intervalInMs = x1 - x0;
            // Key times are expected to rise strictly; equal times would give a zero span here.
            System.Diagnostics.Debug.Assert(intervalInMs > 0);

            var y0 = lastPoint.Y;
            var y1 = values[points.Count];
            var interpolator = new LinearInterpolationCurveFunction(y0, y1, intervalInMs);
            var yValue = interpolator.GetYValue(duration - x0);
            // invert y coordinates, because the coordinate system of WPF does have its y-axis pointing 
            // to the bottom, whereas a mathematical operation like this expects the y-axis poiting to the top.
            return new Point(duration, -yValue);
        }
    }
}
