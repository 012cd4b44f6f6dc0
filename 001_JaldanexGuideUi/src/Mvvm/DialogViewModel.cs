/*
 * Describes a dialog window, tied to the Ui.Dialog view by the ViewType attribute. It carries the
 * title, the content and an anchor object as change-notifying properties. It closes itself by
 * handing a result to the window manager.
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    /**
     * @addtogroup UiLibrary
     * @{
     */

    /**
     [impl->dsn~ui-framework-wpf-window-title~1]
     [impl->dsn~ui-framework-wpf-dialog-is-default-button~1]
     [impl->dsn~ui-framework-wpf-dialog-is-cancel-button~1]
     [impl->dsn~ui-framework-wpf-dialog-not-minized~1]
     */
    [ViewType(typeof(Ui.Dialog))]
    public class DialogViewModel : WindowViewModel, IDialogViewModel
    {
        private string _title;
        private object _content;
        private object _dialogAnchor;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, "Title"); }
        }

        public object DialogAnchor
        {
            get { return _dialogAnchor; }
            set { SetProperty(ref _dialogAnchor, value, "DialogAnchor"); }
        }

        public object Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value, "Content"); }
        }

        /// <summary>
        /// Virtual, so a subclass can replace how closing happens; the true, false or null result
        /// goes unchanged to the window manager along with this view model.
        /// </summary>
        public virtual void CloseDialog(bool? dialogResult, IWindowManager windowManager)
        {
            windowManager.SetDialogResultAndCloseWindow(dialogResult, this);
        }
    }

    /** @} */
}
