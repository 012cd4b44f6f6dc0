using System;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Runs actions on the UI thread.
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Queues the action on the UI thread; actions run in the order they were queued.
        /// The task ends after the action has run.
        /// </summary>
        Task InvokeAsync(Action action);
    }
}
