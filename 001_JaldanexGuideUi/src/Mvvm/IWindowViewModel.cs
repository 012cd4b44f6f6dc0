using System;
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines the view model of a window.
    /// </summary>
    public interface IWindowViewModel : IViewModel, IDisposable
    {
        /// <summary>
        /// Occurs after the window was closed.
        /// </summary>
        event EventHandler WindowClosed;

        /// <summary>
        /// Occurs while the window is closing.
        /// </summary>
        event EventHandler<CancelEventArgs> WindowClosing;

        /// <summary>
        /// Called after the window was closed.
        /// </summary>
        void OnWindowClosed();

        /// <summary>
        /// Called while the window is closing.
        /// </summary>
        /// <param name="eventArgs">Arguments that allow to cancel closing.</param>
        void OnWindowClosing(CancelEventArgs eventArgs);

        /// <summary>
        /// Gets the active overlay.
        /// </summary>
        object Overlay { get; }

        /// <summary>
        /// Gets the anchor of the active overlay.
        /// </summary>
        object OverlayAnchor { get; }

        /// <summary>
        /// Gets whether an overlay is active.
        /// </summary>
        bool IsOverlayActive { get; }

        /// <summary>
        /// Gets whether a modal overlay is active.
        /// </summary>
        bool IsModalOverlayActive { get; }

        /// <summary>
        /// Activates an overlay.
        /// </summary>
        /// <param name="overlay">The overlay.</param>
        /// <param name="anchor">The anchor of the overlay.</param>
        /// <param name="modal">True, if the overlay is modal.</param>
        void ActivateOverlay(object overlay, object anchor, bool modal);

        /// <summary>
        /// Deactivates the active overlay.
        /// </summary>
        void DeactivateOverlay();
    }
}
