using System;

namespace Jaldanex.Guide.Studio.Utilities
{
    /// <summary>
    /// Tells that an object was created or disposed.
    /// </summary>
    public class LifeCycleEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public LifeCycleEventArgs(object subject, bool isAlive)
        {
            Subject = subject;
            IsAlive = isAlive;
        }

        /// <summary>
        /// Gets the object whose life cycle changed.
        /// </summary>
        public object Subject { get; }

        /// <summary>
        /// Gets whether the object now lives (false: disposed).
        /// </summary>
        public bool IsAlive { get; }
    }
}
