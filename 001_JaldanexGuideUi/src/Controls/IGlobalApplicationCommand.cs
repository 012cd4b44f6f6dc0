using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls
{
    /// <summary>
    /// Defines a command that is available in the whole application.
    /// </summary>
    public interface IGlobalApplicationCommand
    {
        /// <summary>
        /// ICommand implementation of the command.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        void Execute();

        /// <summary>
        /// Queries if the command can be executed.
        /// </summary>
        /// <returns>True, if the command can be executed.</returns>
        bool CanExecute();
    }
}
