using System.Threading.Tasks;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A command that is executed asynchronously.
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>The task of the execution.</returns>
        Task Execute();

        /// <summary>
        /// Queries if the command can be executed.
        /// </summary>
        /// <returns>True, if the command can be executed.</returns>
        bool CanExecute();
    }

    /// <summary>
    /// A command with a typed parameter that is executed asynchronously.
    /// </summary>
    /// <typeparam name="T">The type of the command parameter.</typeparam>
    public interface IAsyncCommand<T> : ICommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>The task of the execution.</returns>
        Task Execute(T parameter);

        /// <summary>
        /// Queries if the command can be executed.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>True, if the command can be executed.</returns>
        bool CanExecute(T parameter);
    }
}
