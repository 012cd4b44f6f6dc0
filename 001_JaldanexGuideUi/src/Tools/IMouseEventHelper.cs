using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Wrapper for convenient mouse event handling.
    /// </summary>
    public interface IMouseEventHelper
    {
        /// <summary>
        /// Gets the number of mouse button clicks. E.g. single click = 1, double click = 2 ...
        /// </summary>
        /// <param name="args">Arguments supplied by the mouse event.</param>
        /// <returns>Number of mouse button clicks.</returns>
        int GetClickCount(MouseButtonEventArgs args);

        /// <summary>
        /// Returns the position relative to the <paramref name="inputElement"/>.
        /// </summary>
        /// <param name="mouseButtonEventArgs">Arguments supplied by the mouse event to get the position from.</param>
        /// <param name="inputElement">Element as base to calculate the position.</param>
        /// <returns>Position relative to the <paramref name="inputElement"/>.</returns>
        Point GetPosition(MouseEventArgs mouseButtonEventArgs, IInputElement inputElement);

        /// <summary>
        /// Returns the position relative to the <paramref name="inputElement"/> of the mouse.
        /// </summary>
        /// <param name="inputElement">Element as base to calculate the position.</param>
        /// <returns>Position relative to the <paramref name="inputElement"/>.</returns>
        Point GetPosition(IInputElement inputElement);

        /// <summary>
        /// Determines if the mouse is captured by the specified <paramref name="element"/>.
        /// </summary>
        /// <param name="element">Element that is checked.</param>
        /// <returns>Mouse captured = true; otherwise = false.</returns>
        bool IsMouseCaptured(UIElement element);

        /// <summary>
        /// Determines if the mouse is over the specified <paramref name="element"/>.
        /// </summary>
        /// <param name="element">Element that is checked.</param>
        /// <returns>Mouse over element = true; otherwise = false.</returns>
        bool IsMouseOver(UIElement element);
    }
}
