using System.Diagnostics;
using System.Text;

namespace Jaldanex.Guide.Ui.Tools.Binding
{
    /// <summary>
    /// A listener for data binding errors in the Guide UI code
    /// </summary>
    internal class DataBindingErrorListener : TraceListener
    {
        /// <summary>
        /// The message buffer containing all messages that have been traced but not yet written
        /// </summary>
        private readonly StringBuilder _messageBuffer;

        /// <summary>
        /// Creates a new instance of the DataBindingErrorListener
        /// </summary>
        internal DataBindingErrorListener()
        {
            // One buffer per listener collects the pieces of a trace message until WriteLine
            // completes it.
            _messageBuffer = new StringBuilder();
        }

        /// <summary>
        /// Stores a string to the current message in the _messageBuffer
        /// </summary>
        /// <param name="message">The message to write</param>
        public override void Write(string message)
        {
            // Trace output can arrive in several Write calls. Pieces are only collected here, and
            // nothing is handled until WriteLine ends the message.
            _messageBuffer.Append(message);
        }

        /// <summary>
        /// Writes a string to the current message in the _messageBuffer followed by a line terminator,
        /// checks if the specified message is a binding error and if so handles it.
        /// </summary>
        /// <param name="message">The message to write</param>
        public override void WriteLine(string message)
        {
            _messageBuffer.Append(message);
            var completeMessage = _messageBuffer.ToString();
            // The buffer is cleared before handling because HandleBindingError throws. Otherwise
            // the next message would start with this one's text.
            _messageBuffer.Clear();

            HandleBindingError(completeMessage);
        }

        /// <summary>
        /// Handles the binding error with the specified message
        /// </summary>
        /// <param name="message">The TraceMessage representing the binding error</param>
        private void HandleBindingError(string message)
        {
            // Every completed line is treated as a binding error, so any message reaching this
            // listener surfaces as an exception on the thread that traced it.
            throw new BindingErrorException(message);
        }
    }
}
