namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Defines the result of a dialog
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// The dialog was confirmed with OK.
        /// </summary>
        Ok,

        Cancel,

        Yes,

        No,

        /// <summary>
        /// The dialog was closed without choosing another result.
        /// </summary>
        Close
    }
}
