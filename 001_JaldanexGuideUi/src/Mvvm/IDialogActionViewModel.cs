using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines an action of a dialog.
    /// </summary>
    public interface IDialogActionViewModel
    {
        /// <summary>
        /// Gets the content of the action.
        /// </summary>
        object Content { get; }

        /// <summary>
        /// Gets the command of the action.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Gets/sets whether the action is the default action.
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// Gets/sets whether the action is the cancel action.
        /// </summary>
        bool IsCancel { get; set; }

        /// <summary>
        /// Gets/sets the dialog the action belongs to.
        /// </summary>
        IDialogViewModel DialogViewModel { get; set; }
    }
}
