/*
 * Keeps an overlay dialog's window open by cancelling every close request until a subclass calls
 * SetClosingOverlay, which nothing here resets.
 */
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public abstract class OverlayDialogViewModel : DialogViewModel
    {
        private bool _closingOverlay;

        public override void OnWindowClosing(CancelEventArgs eventArgs)
        {
            if (!_closingOverlay)
            {
                eventArgs.Cancel = true;
            }

            base.OnWindowClosing(eventArgs);
        }

        protected void SetClosingOverlay()
        {
            _closingOverlay = true;
        }
    }
}
