namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// The value of an animation curve over time, for drawing: the value is returned negated,
    /// because the y axis of the screen points down.
    /// </summary>
    public interface ICurveFunction
    {
        /// <summary>
        /// The negated curve value at <paramref name="xInMs"/> milliseconds after the curve starts.
        /// </summary>
        double GetYValue(double xInMs);
    }
}
