using System.Threading.Tasks;
using log4net;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Extensions on <see cref="Task"/>.
    /// </summary>
    public static class TaskExtensions
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TaskExtensions));

        /// <summary>
        /// Lets the task run on without waiting for it; a fault is logged, not dropped.
        /// </summary>
        public static void FireAndForget(this Task task)
        {
            task.ContinueWith(t => Log.Error("A background task failed.", t.Exception.Flatten().InnerException),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
