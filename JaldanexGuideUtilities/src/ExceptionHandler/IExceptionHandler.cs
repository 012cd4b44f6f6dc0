using System;

namespace Jaldanex.Guide.ExceptionHandler
{
    /// <summary>
    /// Records exceptions that no caller handled.
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Records <paramref name="exception"/>. Throws nothing.
        /// </summary>
        void Report(Exception exception);
    }
}
