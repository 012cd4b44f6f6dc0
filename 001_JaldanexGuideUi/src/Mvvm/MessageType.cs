namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines the type of a message.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Message without a specific severity.
        /// </summary>
        None,

        Error,

        Warning,

        Information
    }
}
