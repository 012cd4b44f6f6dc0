using System;

namespace Jaldanex.Guide.Studio.Utilities
{
    /// <summary>
    /// Tells that an object was created or disposed.
    /// </summary>
    public class LifeCycleEventArgs : EventArgs
    {
    }
}
