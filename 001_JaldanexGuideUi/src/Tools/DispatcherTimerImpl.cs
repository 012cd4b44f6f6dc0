/*
 * Wraps a WPF DispatcherTimer so callers see only the IDispatcherTimer interface; every member
 * passes straight through to that one inner timer.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// An <see cref="IDispatcherTimer"/> that ticks on the WPF dispatcher thread, whatever thread
    /// creates it.
    /// </summary>
    public class DispatcherTimerImpl : IDispatcherTimer
    {
        /// <summary>
        /// Binding to Application.Current.Dispatcher, not the creating thread's dispatcher, makes
        /// Tick handlers run on the UI thread, so construction requires a running Application.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher);

        /// <inheritdoc />
        public TimeSpan Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        /// <inheritdoc />
        public bool IsEnabled
        {
            get { return _timer.IsEnabled; }
            set { _timer.IsEnabled = value; }
        }

        /// <inheritdoc />
        public event EventHandler Tick
        {
            add { _timer.Tick += value; }
            remove { _timer.Tick -= value; }
        }

        /// <inheritdoc />
        public void Start()
        {
            _timer.Start();
        }

        /// <inheritdoc />
        public void Stop()
        {
            _timer.Stop();
        }
    }
}
