namespace Jaldanex.Guide.Studio.TaskManager
{
    /// <summary>
    /// The queue of the Studio's work: model actions in the queued mode and queued actions run one after the
    /// other, in the order they were queued (imported by the parts and handed on, no member is used by them).
    /// </summary>
    public interface ITaskManager
    {
    }
}
