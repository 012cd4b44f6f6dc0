using System;
using System.ComponentModel.Composition;
using log4net;

namespace Jaldanex.Guide.ExceptionHandler
{
    /// <summary>
    /// Records reported exceptions in the log.
    /// </summary>
    [Export(typeof(IExceptionHandler))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LoggingExceptionHandler : IExceptionHandler
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LoggingExceptionHandler));

        /// <summary>
        /// Logs <paramref name="exception"/> as an error.
        /// </summary>
        public void Report(Exception exception)
        {
            Logger.Error("Unhandled exception", exception);
        }
    }
}
