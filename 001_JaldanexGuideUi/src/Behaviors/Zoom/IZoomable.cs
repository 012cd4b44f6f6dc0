namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    /// <summary>
    /// Defines an element that supports zooming.
    /// </summary>
    public interface IZoomable
    {
        /// <summary>
        /// Gets the minimum zoom level.
        /// </summary>
        double MinZoomLevel { get; }

        /// <summary>
        /// Gets the maximum zoom level.
        /// </summary>
        double MaxZoomLevel { get; }

        /// <summary>
        /// Gets the step size of a single zoom change.
        /// </summary>
        double ZoomStepSize { get; }

        /// <summary>
        /// Gets/sets the current zoom level.
        /// </summary>
        double ZoomLevel { get; set; }
    }
}
