using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines the view model of a dialog.
    /// </summary>
    public interface IDialogViewModel : IWindowViewModel
    {
        /// <summary>
        /// Gets/sets the title of the dialog.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets/sets the content of the dialog.
        /// </summary>
        object Content { get; set; }

        /// <summary>
        /// Gets/sets the anchor of the dialog.
        /// </summary>
        object DialogAnchor { get; set; }

        /// <summary>
        /// Closes the dialog with the specified result.
        /// </summary>
        /// <param name="dialogResult">The dialog result.</param>
        /// <param name="windowManager">The window manager that closes the dialog.</param>
        void CloseDialog(bool? dialogResult, IWindowManager windowManager);
    }
}
