using System;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// A sine wave of a frequency in hertz and a phase in radians: sin(2π·f·x/1000 + phase), x in
    /// milliseconds.
    /// </summary>
    public class SinusCurveFunction : ICurveFunction
    {
        private readonly float _frequency;
        private readonly float _phase;

        /// <summary>
        /// Creates the wave of <paramref name="frequency"/> and <paramref name="phase"/>.
        /// </summary>
        public SinusCurveFunction(float frequency, float phase)
        {
            _frequency = frequency;
            _phase = phase;
        }

        /// <inheritdoc />
        public double GetYValue(double xInMs)
        {
            return -Math.Sin(2 * Math.PI * _frequency * xInMs / 1000 + _phase);
        }
    }
}
