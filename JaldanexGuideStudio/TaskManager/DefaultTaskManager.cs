using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Actions;

namespace Jaldanex.Guide.Studio.TaskManager
{
    /// <summary>
    /// The program's <see cref="ITaskManager"/>: the queue of <see cref="ModelAction"/>.
    /// </summary>
    [Export(typeof(ITaskManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DefaultTaskManager : ITaskManager
    {
    }
}
