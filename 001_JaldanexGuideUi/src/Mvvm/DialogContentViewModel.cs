/*
 * Holds a dialog's content and its list of action view models; each setter goes through
 * SetProperty with the property name, so bound views are told of every change.
 */
using System.Collections.ObjectModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /**
     * @addtogroup UiLibrary
     * @{
     */

    public class DialogContentViewModel : ViewModel
    {
        private ObservableCollection<IDialogActionViewModel> _actions;
        private object _content;

        public ObservableCollection<IDialogActionViewModel> Actions
        {
            get
            {
                return _actions;
            }
            set
            {
                SetProperty(ref _actions, value, "Actions");
            }
        }

        public object Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value, "Content"); }
        }
    }

    /** @} */
}
