using JetBrains.Annotations;
using System;

namespace Jaldanex.Guide.Ui.Behaviors
{
    public class FocusTrigger
    {
        private bool _requestFocusWasMade;

        private EventHandler<EventArgs> _requestedFocus;

        /// <summary>
        ///     This event is raised when there is a focus request.
        /// </summary>
        public event EventHandler<EventArgs> FocusRequested
        {
            add
            {
                _requestedFocus += value;
                if (_requestFocusWasMade)
                {
                    // Cleared before raising, so a handler that subscribes again during the replay
                    // does not set off another one. The replay sends EventArgs.Empty; arguments
                    // given to the original request are not kept.
                    _requestFocusWasMade = false;
                    RaiseRequestedFocus();
                }
            }
            remove { _requestedFocus -= value; }
        }

        /// <summary>
        ///     Make a focus request to an element in the UI.
        /// </summary>
        /// <param name="args">It may point out an element in the UI what will get the focus.</param>
        public void RequestFocus(EventArgs args = null)
        {
            _requestFocusWasMade = true;
            RaiseRequestedFocus(args);
        }

        private void RaiseRequestedFocus([CanBeNull] EventArgs args = null)
        {
            // A null argument becomes EventArgs.Empty, so handlers never receive null.
            _requestedFocus?.Invoke(this, args ?? EventArgs.Empty);
        }
    }
}
