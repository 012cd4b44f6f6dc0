namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Receives the messages of one import run, one line each.
    /// </summary>
    internal interface IPsdImportLogger
    {
        /// <summary>
        /// Writes one message.
        /// </summary>
        void Log(string message);
    }
}
