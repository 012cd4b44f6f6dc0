using System;

namespace Jaldanex.Guide.Ui.Tools.Binding
{
    /// <summary>
    /// An internal exception used for when an error occurs during data binding
    /// </summary>
    public class BindingErrorException : Exception
    {
        /// <summary>
        /// Creates a new BindingErrorException instance for the specified message
        /// </summary>
        /// <param name="message">The message to be stored in the exception</param>
        public BindingErrorException(string message)
            : base(message)
        {
        }
    }
}
