// Stand-in for Prism (Prism.Core 6.x): Prism.Commands.DelegateCommand and DelegateCommand<T>, with only the
// members the project uses (Execute returns a Task, as in Prism 6).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that runs a delegate.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>
        /// Raised when the result of <see cref="CanExecute()"/> may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Creates a command that can always execute.
        /// </summary>
        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        /// <summary>
        /// Creates a command that asks <paramref name="canExecuteMethod"/> whether it can execute.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Runs the delegate.
        /// </summary>
        public virtual Task Execute()
        {
            _executeMethod();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether the command can execute.
        /// </summary>
        public virtual bool CanExecute()
        {
            return _canExecuteMethod();
        }

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }
    }

    /// <summary>
    /// A command that runs a delegate with a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        /// <summary>
        /// Raised when the result of <see cref="CanExecute(T)"/> may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Creates a command that can always execute.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// Creates a command that asks <paramref name="canExecuteMethod"/> whether it can execute.
        /// T must be a reference type or a nullable value type, since a command parameter may be null.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
            if (typeof(T).IsValueType && Nullable.GetUnderlyingType(typeof(T)) == null)
            {
                throw new InvalidCastException("T for DelegateCommand<T> is not an object nor Nullable.");
            }
        }

        /// <summary>
        /// Runs the delegate with <paramref name="parameter"/>.
        /// </summary>
        public virtual Task Execute(T parameter)
        {
            _executeMethod(parameter);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether the command can execute with <paramref name="parameter"/>.
        /// </summary>
        public virtual bool CanExecute(T parameter)
        {
            return _canExecuteMethod(parameter);
        }

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T) parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute((T) parameter);
        }
    }
}
