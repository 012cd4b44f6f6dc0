using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Encapsulates the user interface framework.
    /// </summary>
    public interface IUiFramework
    {
        /// <summary>
        /// Starts the framework.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the framework.
        /// </summary>
        void Stop();

        /// <summary>
        /// Creates a timer that ticks on the dispatcher thread.
        /// </summary>
        /// <returns>The timer.</returns>
        IDispatcherTimer CreateDispatcherTimer();

        /// <summary>
        /// Gets the primary screen.
        /// </summary>
        IScreen PrimaryScreen { get; }

        /// <summary>
        /// Gets the screen that displays the specified window.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <returns>The screen.</returns>
        IScreen GetScreenFrom(Window window);

        /// <summary>
        /// Gets the screen that contains the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>The screen.</returns>
        IScreen GetScreenFrom(Point point);
    }
}
