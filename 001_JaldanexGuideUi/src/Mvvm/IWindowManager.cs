using System;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Manages the windows, dialogs and overlays of the application.
    /// </summary>
    public interface IWindowManager
    {
        /// <summary>
        /// Gets/sets the main window view model.
        /// </summary>
        IMainWindowViewModel MainWindow { get; set; }

        /// <summary>
        /// Shows a window.
        /// </summary>
        /// <param name="windowViewModel">The view model of the window.</param>
        void Show(IWindowViewModel windowViewModel);

        /// <summary>
        /// Shows a window or activates it if it is already shown.
        /// </summary>
        /// <param name="windowViewModel">The view model of the window.</param>
        void ShowOrActivate(IWindowViewModel windowViewModel);

        /// <summary>
        /// Shows a modal dialog.
        /// </summary>
        /// <param name="dialogViewModel">The view model of the dialog.</param>
        /// <param name="ownerViewModel">The view model of the owner window.</param>
        /// <returns>The dialog result.</returns>
        bool? ShowDialog(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel);

        /// <summary>
        /// Sets the dialog result and closes the window.
        /// </summary>
        /// <param name="dialogResult">The dialog result.</param>
        /// <param name="windowViewModel">The view model of the window.</param>
        void SetDialogResultAndCloseWindow(bool? dialogResult, IWindowViewModel windowViewModel);

        /// <summary>
        /// Shows an overlay on a window.
        /// </summary>
        /// <param name="overlay">The overlay.</param>
        /// <param name="ownerViewModel">The view model of the owner window.</param>
        /// <param name="anchor">The anchor of the overlay.</param>
        /// <param name="modal">True, if the overlay is modal.</param>
        void ShowOverlay(object overlay, IWindowViewModel ownerViewModel, object anchor, bool modal);

        /// <summary>
        /// Closes the active overlay.
        /// </summary>
        void CloseOverlay();

        /// <summary>
        /// Closes a window.
        /// </summary>
        /// <param name="windowViewModel">The view model of the window.</param>
        void CloseWindow(IWindowViewModel windowViewModel);

        /// <summary>
        /// Closes all windows.
        /// </summary>
        void CloseAllWindows();

        /// <summary>
        /// Determines whether any window is open.
        /// </summary>
        /// <returns>True, if any window is open.</returns>
        bool IsAnyWindowOpen();

        /// <summary>
        /// Occurs when the last window was closed.
        /// </summary>
        event EventHandler LastWindowClosed;
    }
}
