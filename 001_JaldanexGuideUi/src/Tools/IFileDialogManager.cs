namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Creates file dialogs.
    /// </summary>
    public interface IFileDialogManager
    {
        /// <summary>
        /// Creates a dialog to open a file.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="path">The initial path of the dialog.</param>
        /// <param name="filter">The file filter of the dialog.</param>
        /// <returns>The file dialog.</returns>
        IFileDialog CreateOpenFileDialog(string title, string path, FileDialogFilter filter);
    }
}
