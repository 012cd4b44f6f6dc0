namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// A value from a start to an end value over the duration that starts slowly and speeds up:
    /// start + (end - start)·(x/duration)².
    /// </summary>
    public class SlowStartCurveFunction : ICurveFunction
    {
        private readonly double _start;
        private readonly double _end;
        private readonly double _duration;

        /// <summary>
        /// Creates the curve from <paramref name="start"/> to <paramref name="end"/> over
        /// <paramref name="duration"/> milliseconds.
        /// </summary>
        public SlowStartCurveFunction(double start, double end, double duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        /// <inheritdoc />
        public double GetYValue(double xInMs)
        {
            var progress = xInMs / _duration;
            return -(_start + (_end - _start) * progress * progress);
        }
    }
}
