namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// The file filter of a file dialog.
    /// </summary>
    public class FileDialogFilter
    {
    }
}
