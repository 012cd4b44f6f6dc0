using System;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A command whose delegate can be executed and is aware of the Type of its generic argument.
    /// </summary>
    public class DelegateCommandAsync<T> : DelegateCommand<T>, IAsyncCommand<T>
    {
        /// <summary>
        /// All execution behaviour comes from Prism's DelegateCommand&lt;T&gt;, which rejects a
        /// non-nullable value type as T in its constructor.
        /// </summary>
        public DelegateCommandAsync(Action<T> executeMethod) : base(executeMethod)
        {
        }

        public DelegateCommandAsync(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
