/*
 * Runs WPF on its own background STA thread and lets callers start, reset and stop it, with all
 * state static and guarded by StateLock. StartWpfStatic moves the state from Stopped to Starting
 * and launches the thread, which builds the Application and runs it. The Startup handler loads
 * every provider's resource dictionaries and sets the tooltip duration before marking Started and
 * waking the waiting callers. Reset and stop first wait for Started, then marshal their work onto
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Jaldanex.Guide.ExceptionHandler;
using log4net;

namespace Jaldanex.Guide.Ui.Tools
{
    /**
     * @addtogroup Application
     * @{
     */

    /**
     [impl->dsn~ui-framework-wpf-based-implementation~1]
     */
    [Export(typeof(IUiFramework))]
    public class WpfUiFramework : IUiFramework
    {
        /// <summary>
        /// Moves from Stopped to Starting when the thread is launched, to Started in the Startup
        /// handler, and back to Stopped on stop.
        /// </summary>
        private enum State
        {
            Stopped,
            Starting,
            Started,
        }


        private static readonly ILog Logger = LogManager.GetLogger(typeof(WpfUiFramework));
        private static readonly object StateLock = new object();
        /// <summary>
        /// All of these fields are static, so every instance of this class shares one thread, one
        /// Application and one state.
        /// </summary>
        private static State _state = State.Stopped;
        private static Thread _wpfThread;
        private static Application _app;
        private static IEnumerable<IResourceProvider> _resourceProviders;
        private static IExceptionHandler _exceptionHandler;

        /// <summary>
        /// Stores its imports in static fields, so the most recently constructed instance supplies
        /// the providers and the handler that the static methods use.
        /// </summary>
        [ImportingConstructor]
        public WpfUiFramework([ImportMany]IEnumerable<IResourceProvider> resourcesProviders,
                              IExceptionHandler exceptionHandler)
        {
            _resourceProviders = resourcesProviders;
            _exceptionHandler = exceptionHandler;
        }

        public static void StartWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Started)
                {
                    return;
                }

                if (_state == State.Stopped)
                {
                    // WPF allows one Application per process, and a stopped one cannot run again.
                    if (_app != null)
                    {
                        throw new InvalidOperationException("The WPF framework cannot be started again after it was stopped.");
                    }

                    // Set under the lock before the thread starts, so a concurrent caller sees
                    // Starting and only waits instead of launching a second thread.
                    _state = State.Starting;
                    _wpfThread = new Thread(StartWpfInternal)
                    {
                        Name = "Workbench WPF"
                    };
                    // WPF requires a single-threaded apartment on its UI thread.
                    _wpfThread.SetApartmentState(ApartmentState.STA);
                    _wpfThread.IsBackground = true;
                    _wpfThread.Start();
                }

                // Monitor.Wait releases StateLock while blocked, which lets the WPF thread take it
                // in StartWpfInternal and OnWpfStarted; the loop rechecks the state after each
                // wake.
                while (_state != State.Started)
                {
                    Monitor.Wait(StateLock);
                }
            }
        }

        private static void StartWpfInternal()
        {
            lock (StateLock)
            {
                // Explicit shutdown keeps the application alive when its last window closes, so it
                // ends only through StopWpfStatic.
                _app = new Application
                {
                    ShutdownMode = ShutdownMode.OnExplicitShutdown
                };
                _app.DispatcherUnhandledException += OnDispatcherUnhandledException;
                _app.Startup += OnWpfStarted;
            }
            // Run sits outside the lock because it blocks for the dispatcher's whole life; it
            // raises Startup, which completes the start.
            _app.Run();
        }

        private static void OnDispatcherUnhandledException(object sender,
                                                           DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            try
            {
                _exceptionHandler.Report(eventArgs.Exception);
            }
            catch (ImportCardinalityMismatchException)
            {
                Logger.Error(eventArgs.Exception.Message, eventArgs.Exception);
            }
            // Marking the exception handled keeps the dispatcher and the application running after
            // any unhandled UI exception.
            eventArgs.Handled = true;
        }

        private static void OnWpfStarted(object sender, StartupEventArgs e)
        {
            // Resources and tooltip settings are applied before Started is set, so callers woken
            // by PulseAll find them in place.
            LoadResourceDictionaries();
            SetDefaultTooltipDuration();
            lock (StateLock)
            {
                _state = State.Started;
                Monitor.PulseAll(StateLock);
            }
        }

        private static void SetDefaultTooltipDuration()
        {
            // Overrides the default for every UIElement, so tooltips stay visible for 10000
            // milliseconds.
            ToolTipService.ShowDurationProperty
                .OverrideMetadata(typeof(UIElement), new FrameworkPropertyMetadata(10000));
        }

        private static void LoadResourceDictionaries()
        {
            foreach (IResourceProvider resourceProvider in _resourceProviders)
                LoadResourceDictionaries(resourceProvider);
        }

        private static void LoadResourceDictionaries(IResourceProvider provider)
        {
            var resourceUris = provider.GetResourceUris();
            if (resourceUris == null)
                return;
            foreach (var resourceUri in resourceUris)
            {
                // A failing URI is logged and skipped, so the remaining dictionaries still load.
                try
                {
                    var resourceDictionary =
                        new SharedResourceDictionary {Source = resourceUri};

                    _app.Resources.MergedDictionaries.Add(resourceDictionary);
                }
                catch (Exception)
                {
                    Logger.ErrorFormat("Could not load resource dictionary from '{0}'", resourceUri);
                }
            }
        }

        public static void ResetWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Stopped)
                {
                    return;
                }

                // A call made while starting waits for the start to finish before closing windows.
                while (_state != State.Started)
                {
                    Monitor.Wait(StateLock);
                }

                if (_state == State.Started)
                {
                    // Invoke runs the hook on the WPF thread, which owns the windows, and blocks
                    // until it finishes.
                    _app.Dispatcher.Invoke(new Action(WindowsResetHook));
                }
            }
        }

        private static void WindowsResetHook()
        {
            foreach (var window in _app.Windows)
            {
                (window as Window)?.Close();
            }
        }

        public static void StopWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Stopped)
                {
                    return;
                }

                while (_state != State.Started)
                {
                    Monitor.Wait(StateLock);
                }

                if (_state != State.Started)
                {
                    return;
                }

                // Shutdown makes Run return and ends the WPF thread. A later start fails, because
                // WPF allows no second Application in the process.
                _app.Dispatcher.Invoke(new Action(_app.Shutdown));
                // Set only after the synchronous shutdown call has returned.
                _state = State.Stopped;
            }
        }

        public void Start()
        {
            StartWpfStatic();
        }

        public void Stop()
        {
            StopWpfStatic();
        }

        public IDispatcherTimer CreateDispatcherTimer() { return new DispatcherTimerImpl(); }

        public IScreen PrimaryScreen { get { return WpfScreen.Primary; } }

        public IScreen GetScreenFrom(Window window) { return WpfScreen.GetScreenFrom(window); }

        public IScreen GetScreenFrom(Point point) { return WpfScreen.GetScreenFrom(point); }
    }

    /** @} */
}
