using System;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Indicates what result the file dialog had.
    /// </summary>
    public enum FileDialogResult
    {
        /// <summary>
        /// The dialog was cancelled; SelectedFileName should not be relied on.
        /// </summary>
        Cancel,

        /// <summary>
        /// A file was chosen; SelectedFileName holds it.
        /// </summary>
        Ok
    }

    /// <summary>
    /// An encapsulating interface of a file dialog that is used to select a file name.
    /// </summary>
    public interface IFileDialog : IDisposable
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns>The result of the dialog.</returns>
        FileDialogResult Show();

        /// <summary>
        /// Gets the selected file name.
        /// </summary>
        string SelectedFileName { get; }
    }
}
