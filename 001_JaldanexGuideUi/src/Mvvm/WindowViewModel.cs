/*
 * Holds a window's overlay state and forwards the window's closing and closed notifications as
 * events. ActivateOverlay and DeactivateOverlay set or clear the anchor, content, active flag and
 * modal flag together, each through SetProperty, and a change of the modal flag also calls
 * OnIsModalOverlayActiveChanged. Dispose runs the overridable Dispose(true) at most once.
 */
using System;
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A basic window viewModel implementation.
    /// </summary>
    public class WindowViewModel : ViewModel, IWindowViewModel
    {
        /// <summary>
        /// Raised when a window is closed.
        /// </summary>
        public event EventHandler WindowClosed;

        /// <summary>
        /// Raised when a window is closing.
        /// </summary>
        public event EventHandler<CancelEventArgs> WindowClosing;

        private bool _isModalOverlayActive;
        private object _overlay;
        private object _overlayAnchor;
        private bool _isOverlayActive;
        private bool _isDisposed;

        /// <summary>
        /// The overlay element.
        /// </summary>
        public object Overlay
        {
            get { return _overlay; }
            private set
            {
                SetProperty(ref _overlay, value);
            }
        }

        public object OverlayAnchor
        {
            get { return _overlayAnchor; }
            private set
            {
                SetProperty(ref _overlayAnchor, value);
            }
        }

        /// <summary>
        /// Indicates if the window is in overlay mode.
        /// </summary>
        public bool IsOverlayActive
        {
            get { return _isOverlayActive; }
            private set
            {
                SetProperty(ref _isOverlayActive, value);
            }
        }

        public bool IsModalOverlayActive
        {
            get { return _isModalOverlayActive; }
            private set
            {
                // SetProperty returns true only when the value really changed, so the hook fires
                // once per change; the flag is a bool, so the old value is always the opposite of
                // the new one.
                if (SetProperty(ref _isModalOverlayActive, value))
                {
                    OnIsModalOverlayActiveChanged(!value, value);
                }
            }
        }

        public virtual void OnWindowClosed()
        {
            if (WindowClosed != null)
            {
                WindowClosed(this, new EventArgs());
            }
        }

        public virtual void OnWindowClosing(CancelEventArgs eventArgs)
        {
            if (WindowClosing != null)
            {
                // Handlers share these arguments, so any of them can set Cancel and the closing
                // window sees it.
                WindowClosing(this, eventArgs);
            }
        }

        public virtual void ActivateOverlay(object overlay, object anchor, bool modal)
        {
            OverlayAnchor = anchor;
            Overlay = overlay;
            IsOverlayActive = true;
            // Modal is set last, so the hook already sees the new anchor, content and
            // IsOverlayActive.
            IsModalOverlayActive = modal;
        }

        public virtual void DeactivateOverlay()
        {
            // Clearing runs in reverse order, so the modal hook still sees the overlay content and
            // anchor when the flag drops.
            IsModalOverlayActive = false;
            IsOverlayActive = false;
            Overlay = null;
            OverlayAnchor = null;
        }

        protected virtual void OnIsModalOverlayActiveChanged(bool oldValue, bool newValue)
        { }

        protected virtual void Dispose(bool disposing)
        { }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // The flag is set before calling the override, so a nested Dispose call from inside it
            // returns at once.
            _isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
