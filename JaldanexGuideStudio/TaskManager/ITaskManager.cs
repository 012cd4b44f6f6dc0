using System;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.TaskManager
{
    /// <summary>
    /// The queue of the Studio's work: model actions in the queued mode and queued actions run one after the
    /// other, in the order they were queued.
    /// </summary>
    public interface ITaskManager
    {
        /// <summary>
        /// Runs <paramref name="work"/> after the work queued before it; the task ends with its result.
        /// </summary>
        Task<T> Enqueue<T>(Func<T> work);
    }
}
