/*
 * Backs a message dialog with a description, an optional instruction, a message type, a hyperlink
 * command and copying of selected text. The view reports each selection through
 * SelectionChangedCommand, which stores the text and re-evaluates CopyCommand. Copying is
 * therefore enabled only while non-empty text is selected.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /**
     * @addtogroup UiLibrary
     * @{
     */

    public class MessageDialogContentViewModel : ViewModel
    {
        public string Description { get; set; }

        /// <summary>
        /// With Description "A" and Instruction "B" the message is "A", a blank line, then "B"; an
        /// instruction that IsEmpty reports as empty leaves just "A".
        /// </summary>
        public string Message => Description + ( Instruction.IsEmpty() ? string.Empty : "\n\n" + Instruction );

        public string Instruction { get; set; }

        public ICommand HyperlinkCommand { get; set; }

        public MessageType Type { get; set; }

        /// <summary>
        /// One command for the dialog's life, told of each selection change.
        /// </summary>
        public ICommand CopyCommand { get; }

        /// <summary>
        /// Creates the content with its copy command.
        /// </summary>
        public MessageDialogContentViewModel()
        {
            CopyCommand = new DelegateCommand(OnCopyCommand, CanCopy);
        }

        private bool CanCopy()
        {
            string selectedText = Selection;
            return ( selectedText != null ) && !selectedText.IsEmpty();
        }

        /// <summary>
        /// Each read builds a new command object, unlike CopyCommand, which is created once.
        /// </summary>
        public object SelectionChangedCommand => new DelegateCommand<TextSelection>(OnSelectionChanged);

        private void OnSelectionChanged(TextSelection selection)
        {
            Selection = selection.Text;
            ((DelegateCommand) CopyCommand).RaiseCanExecuteChanged();
        }

        private string Selection { get; set; }

        private void OnCopyCommand() { Clipboard.SetText(Selection); }
    }

    /** @} */
}
