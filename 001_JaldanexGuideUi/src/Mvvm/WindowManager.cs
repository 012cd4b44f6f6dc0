using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A manager instance for showing ui content. It allows to create new Windows and handle some of their basic functionalities.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IWindowManager))]
    public class WindowManager : IWindowManager
    {
        /// <summary>
        /// Raised when last window was closed
        /// </summary>
        public event EventHandler LastWindowClosed;

        /// <summary>
        /// Gets or sets mainWindowViewModel
        /// </summary>
        public IMainWindowViewModel MainWindow { get; set; }

        /// <summary>
        /// The <see cref="Window"/>s that have been created until now
        /// </summary>
        private readonly IDictionary<IWindowViewModel, Window> _currentWindows;

        /// <summary>
        /// The <see cref="WindowFactory"/> used by this instance to create new <see cref="Window"/> instances
        /// </summary>
        private WindowFactory _windowFactory;

        /// <summary>
        /// <c>For unit tests only.</c>
        /// Used to create new <see cref="Window"/> instances.
        /// </summary>
        internal WindowFactory WindowFactory
        {
            // This only affects windows created after the assignment; windows already open keep
            // their registration.
            set { _windowFactory = value; }
        }

        /// <summary>
        /// Creates a new instances of the <see cref="WindowManager"/>
        /// </summary>
        public WindowManager()
        {
            _currentWindows = new Dictionary<IWindowViewModel, Window>();
            _windowFactory = new WindowFactory();
        }

        /// <summary>
        /// Shows a Window bound to the ViewType linked to the given ViewModelType.
        /// This requires, that the corresponding ViewModel-Type and Window-Type are registered.
        /// If this is not the case, an exception is thrown.
        /// If there is already a window open for the given ViewModelType, a
        /// NotSupportedException is thrown.
        /// </summary>
        /// <param name="windowViewModel">The ViewModelType, linked to the Window-ViewType which should be created.</param>
        public void Show(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            // Windows are keyed by view model instance, so one view model backs at most one open
            // window. A second Show for the same instance fails instead of creating a duplicate.
            if (_currentWindows != null && _currentWindows.ContainsKey(windowViewModel))
            {
                throw new NotSupportedException("A Window for this ViewModel already exists and may not be created again.");
            }

            CreateAndShowWindow(windowViewModel);
        }

        /// <summary>
        /// Shows a Window bound to the ViewType linked to the given ViewModelType.
        /// This requires, that the corresponding ViewModel-Type and Window-Type are registered.
        /// If this is not the case, an exception is thrown.
        /// If there is already a window open for the given ViewModelType, the
        /// window is activated.
        /// </summary>
        /// <param name="windowViewModel">The ViewModelType, linked to the Window-ViewType which should be created.</param>
        public void ShowOrActivate(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            Window window;
            // An already registered view model only brings its existing window to the front; no
            // new window is created.
            if (_currentWindows != null && _currentWindows.TryGetValue(windowViewModel, out window))
            {
                window.Activate();
                return;
            }

            CreateAndShowWindow(windowViewModel);
        }

        /// <summary>
        /// Shows the previously defined View for the provided <see cref="IDialogViewModel"/> as modal dialog.
        /// </summary>
        /// <param name="dialogViewModel">The <see cref="IDialogViewModel"/> to be shown.</param>
        /// <param name="ownerViewModel">An optional <see cref="IWindowViewModel"/> to replace the default owner of the dialog.</param>
        /// <returns>The boolean value that has been returned from this modal dialog.
        /// Returns null if no boolen value is received.</returns>
        public bool? ShowDialog(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel)
        {
            if (dialogViewModel == null)
            {
                throw new ArgumentNullException("dialogViewModel");
            }

            return ShowDialogBase(dialogViewModel, ownerViewModel);
        }

        /// <summary>
        /// Sets the DialogResult of the Window mapped to the provided ViewModel and closes it.
        /// </summary>
        /// <param name="dialogResult">The new DialogResult</param>
        /// <param name="windowViewModel">The ViewModel of the Window, the DialogResult should be set on.</param>
        public void SetDialogResultAndCloseWindow(bool? dialogResult, IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            var window = GetWindowForWindowViewModel(windowViewModel);

            // WPF accepts DialogResult only on a window opened with ShowDialog. For a window
            // opened with Show, this assignment throws.
            window.DialogResult = dialogResult;
            window.Close();
        }

        /// <summary>
        /// Shows an overlay for a <see cref="IWindowViewModel"/>.
        /// </summary>
        /// <param name="overlay">The overlay object to be displayed.</param>
        /// <param name="ownerViewModel">The <see cref="IWindowViewModel"/> that owns the overlay to display.</param>
        /// <param name="anchor">The anchor point for the overlay.</param>
        /// <param name="modal">Enables this overlay to act as a modal overlay.</param>
        public void ShowOverlay(object overlay, IWindowViewModel ownerViewModel, object anchor, bool modal)
        {
            Precondition.IsNotNull(overlay, "overlay");
            Precondition.IsNotNull(ownerViewModel, "ownerViewModel");

            // Every managed window gets a call. The owner shows the overlay, and every other
            // window enters overlay mode with no content, no anchor and no modality. If the owner
            // is not registered, no window receives the overlay.
            foreach (var window in _currentWindows.Keys)
            {
                if (window == ownerViewModel)
                {
                    window.ActivateOverlay(overlay, anchor, modal);
                }
                else
                {
                    window.ActivateOverlay(null, null, false);
                }
            }
        }

        /// <summary>
        /// Closes any overlay opened for the managed windows.
        /// </summary>
        public void CloseOverlay()
        {
            // This clears the overlay state on every managed window, including windows that had
            // none.
            foreach (var window in _currentWindows.Keys)
            {
                window.DeactivateOverlay();
            }
        }

        /// <summary>
        /// Closes the given window.
        /// </summary>
        /// <param name="windowViewModel">The ViewModel of the window.</param>
        public void CloseWindow(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            var window = GetWindowForWindowViewModel(windowViewModel);
            // Close raises Closing first, and a view model can cancel it there. In that case the
            // window stays open and registered, because only OnWindowClosed removes the entry.
            window.Close();
        }

        /// <summary>
        /// A window counts until its Closed event has removed it, so a window whose close was
        /// cancelled still counts.
        /// </summary>
        public bool IsAnyWindowOpen()
        {
            return _currentWindows.Count > 0;
        }

        /// <summary>
        /// Closes all open Windows
        /// </summary>
        public void CloseAllWindows()
        {
            // Because the Window changes the activeWindow by itself, the windows are stored in a copied list and worked on.
            var windows = _currentWindows.ToDictionary(currentWindow => currentWindow.Key, currentWindow => currentWindow.Value);

            // Each successful close removes its entry from _currentWindows through OnWindowClosed.
            // Enumerating the live dictionary here would therefore fail after the first close.
            foreach (var currentWindow in windows)
            {
                // A cancelled close leaves that window open, and the loop continues with the next
                // one.
                CloseWindow(currentWindow.Key);
            }
        }

        /// <summary>
        /// Shows the previously mapped View for the provided <see cref="IWindowViewModel"/> as modal dialog.
        /// </summary>
        /// <param name="dialogViewModel">The <see cref="IWindowViewModel"/> to be shown.</param>
        /// <param name="ownerViewModel">An optional <see cref="IWindowViewModel"/> that overrules the default owner of the dialog.</param>
        /// <returns>The boolean value that has been returned from this modal dialog.</returns>
        private bool? ShowDialogBase(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel)
        {
            // Create the Window that will control the displayed dialog
            var wnd = CreateNewWindow(dialogViewModel, ownerViewModel);

            // CreateNewWindow has already registered the dialog; every window but the dialog itself
            // receives the empty modal overlay.
            foreach (var openedWindow in _currentWindows.Keys.Where(window => window != dialogViewModel))
            {
                openedWindow.ActivateOverlay(null, null, true);
            }

            // Show the dialog
            var dialogResult = wnd.ShowDialog();

            // ShowDialog blocks until the dialog closes, and OnWindowClosed has removed the dialog
            // by then. This loop therefore only clears the remaining windows.
            foreach (var openedWindow in _currentWindows.Keys)
            {
                openedWindow.DeactivateOverlay();
            }

            return dialogResult;
        }

        /// <summary>
        /// Creates and shows the window belonging to a given <see cref="IWindowViewModel"/>
        /// </summary>
        /// <param name="windowViewModel">The <see cref="IWindowViewModel"/> to find the window for</param>
        private void CreateAndShowWindow(IWindowViewModel windowViewModel)
        {
            // Windows shown non-modally get no owner.
            var window = CreateNewWindow(windowViewModel, null);

            window.Show();
        }

        /// <summary>
        /// Creates a new instance of a <see cref="Window"/> for a given <see cref="IWindowViewModel"/>. 
        /// </summary>
        /// <param name="windowViewModel">The <see cref="IWindowViewModel"/> to find the window for</param>
        /// <param name="ownerViewModel">The <see cref="IWindowViewModel"/> to assign the owner for the newly created window</param>
        /// <returns>The newly created window</returns>
        private Window CreateNewWindow(IWindowViewModel windowViewModel, IWindowViewModel ownerViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            // The factory throws if the view model has no ViewTypeAttribute. It returns null if
            // the view type is not a Window.
            var window = _windowFactory.CreateAndBindWindowForViewModel(windowViewModel);
            if (window == null)
            {
                throw new ApplicationException("No Window could be created for the passed ViewModel.");
            }

            if (ownerViewModel != null)
            {
                // The owner must already be registered, or this throws. That happens before the
                // new window is registered or has handlers attached.
                window.Owner = GetWindowForWindowViewModel(ownerViewModel);
            }

            // The handlers are attached before registration and removed again in OnWindowClosed.
            window.Closed += OnWindowClosed;
            window.Closing += OnWindowClosing;

            // Add throws for a view model that is already registered. Show checks for this
            // beforehand, but the dialog path does not.
            _currentWindows.Add(windowViewModel, window);
            return window;
        }

        /// <summary>
        /// This method is called, if any window has been closed.
        /// </summary>
        /// <param name="sender">Window, where this call was triggered from</param>
        /// <param name="e">Additional event arguments</param>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            var oldWindow = sender as Window;

            if (oldWindow == null)
            {
                return;
            }

            var oldWindowViewModel = TryGetWindowViewModelForWindow(oldWindow);
            if (oldWindowViewModel != null)
            {
                // The view model is notified and disposed while still registered. It is removed
                // before the count check below, so the last-window event fires only after the
                // final entry is gone.
                oldWindowViewModel.OnWindowClosed();
                oldWindowViewModel.Dispose();
                _currentWindows.Remove(oldWindowViewModel);
            }

            // Detaching the handlers drops this manager's references from the closed window.
            oldWindow.Closed -= OnWindowClosed;
            oldWindow.Closing -= OnWindowClosing;

            // This is raised every time the count reaches zero, including when a dialog closes
            // that was the only registered window.
            if (!IsAnyWindowOpen())
            {
                RaiseLastWindowClosed();
            }
        }

        /// <summary>
        /// This method is called, when any window is about to close.
        /// </summary>
        /// <param name="sender">Window, where this call was triggered from</param>
        /// <param name="e">Additional event arguments</param>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            var window = sender as Window;

            if (window == null)
            {
                return;
            }

            // Closing is cancelled only through the view model. Windows this manager did not
            // register are never cancelled here.
            var windowViewModel = TryGetWindowViewModelForWindow(window);
            if (windowViewModel != null)
            {
                windowViewModel.OnWindowClosing(e);
            }
        }

        /// <summary>
        /// Gets the window which is registered to a given windowViewModel
        /// </summary>
        /// <param name="windowViewModel"></param>
        /// <returns>Window on success, else null</returns>
        private Window TryGetWindowForWindowViewModel(IWindowViewModel windowViewModel)
        {
            Window window;

            if (!_currentWindows.TryGetValue(windowViewModel, out window))
            {
                return null;
            }

            return window;
        }

        /// <summary>
        /// Gets the window which is registered to a given windowViewModel
        /// </summary>
        /// <param name="windowViewModel"></param>
        /// <returns>The registered window; throws if none is registered</returns>
        private Window GetWindowForWindowViewModel(IWindowViewModel windowViewModel)
        {
            var window = TryGetWindowForWindowViewModel(windowViewModel);

            if (window == null)
            {
                throw new ApplicationException("The Window for the passed ViewModel could not be found.");
            }

            return window;
        }

        /// <summary>
        /// Gets called when the last window has been closed
        /// </summary>
        private void RaiseLastWindowClosed()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            var handler = LastWindowClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the window model by passing a window object
        /// </summary>
        /// <param name="window"></param>
        /// <returns>IWindowViewModel on success, else null</returns>
        private IWindowViewModel TryGetWindowViewModelForWindow(Window window)
        {
            // This is a linear scan by window reference. When nothing matches, FirstOrDefault
            // returns a default pair, whose null Key means not found.
            return _currentWindows.FirstOrDefault(x => Equals(x.Value, window)).Key;
        }
    }
}
