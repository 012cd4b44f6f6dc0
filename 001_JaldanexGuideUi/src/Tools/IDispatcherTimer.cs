using log4net;
using System;
using System.Windows.Threading;


namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// A timer that is used to perform a task in the defined interval. The timer ticks on the dispatcher thread.
    /// </summary>
    public interface IDispatcherTimer
    {
        /// <summary>
        /// Time between ticks.
        /// </summary>
        TimeSpan Interval { get; set;  }

        /// <summary>
        /// True, if timer is ticking.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Occurs if the timer ticks.
        /// </summary>
        event EventHandler Tick;

        /// <summary>
        /// Starts the timer.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the timer.
        /// </summary>
        void Stop();
    }
}
