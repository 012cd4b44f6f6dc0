using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Represents a display device.
    /// </summary>
    public interface IScreen
    {
        /// <summary>
        /// Gets the bounds of the device.
        /// </summary>
        Rect DeviceBounds { get; }

        /// <summary>
        /// Gets the working area of the device.
        /// </summary>
        Rect WorkingArea { get; }

        /// <summary>
        /// Gets whether the device is the primary display.
        /// </summary>
        bool IsPrimary { get; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        string DeviceName { get; }
    }
}
