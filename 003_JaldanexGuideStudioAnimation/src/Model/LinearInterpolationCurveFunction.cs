namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// A straight line from a start value at 0 to an end value at the duration:
    /// start + (end - start)·x/duration.
    /// </summary>
    public class LinearInterpolationCurveFunction : ICurveFunction
    {
        private readonly double _start;
        private readonly double _end;
        private readonly double _duration;

        /// <summary>
        /// Creates the line from <paramref name="start"/> to <paramref name="end"/> over
        /// <paramref name="duration"/> milliseconds.
        /// </summary>
        public LinearInterpolationCurveFunction(double start, double end, double duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        /// <inheritdoc />
        public double GetYValue(double xInMs)
        {
            return -(_start + (_end - _start) * xInMs / _duration);
        }
    }
}
