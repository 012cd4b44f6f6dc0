namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// A value moving from 0 with a start velocity and a constant acceleration (both per
    /// millisecond): a·x²/2 + v·x.
    /// </summary>
    public class QuadraticCurveFunction : ICurveFunction
    {
        private readonly double _acceleration;
        private readonly double _velocity;

        /// <summary>
        /// Creates the function of <paramref name="acceleration"/> and <paramref name="velocity"/>.
        /// </summary>
        public QuadraticCurveFunction(double acceleration, double velocity)
        {
            _acceleration = acceleration;
            _velocity = velocity;
        }

        /// <inheritdoc />
        public double GetYValue(double xInMs)
        {
            return -(_acceleration * xInMs * xInMs / 2 + _velocity * xInMs);
        }
    }
}
