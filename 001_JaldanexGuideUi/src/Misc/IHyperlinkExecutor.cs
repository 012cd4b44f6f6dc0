namespace Jaldanex.Guide.Ui.Misc
{
    /// <summary>
    /// Executes hyperlinks.
    /// </summary>
    public interface IHyperlinkExecutor
    {
        /// <summary>
        /// Starts the specified hyperlink.
        /// </summary>
        /// <param name="hyperlink">The hyperlink to start.</param>
        void Start(string hyperlink);
    }
}
