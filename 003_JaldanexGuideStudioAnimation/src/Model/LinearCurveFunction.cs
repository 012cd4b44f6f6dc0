namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// A value growing at a constant velocity per millisecond from 0: v·x.
    /// </summary>
    public class LinearCurveFunction : ICurveFunction
    {
        private readonly double _velocity;

        /// <summary>
        /// Creates the function of <paramref name="velocity"/> (value per millisecond).
        /// </summary>
        public LinearCurveFunction(double velocity)
        {
            _velocity = velocity;
        }

        /// <inheritdoc />
        public double GetYValue(double xInMs)
        {
            return -(_velocity * xInMs);
        }
    }
}
