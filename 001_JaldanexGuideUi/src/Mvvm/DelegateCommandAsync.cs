using System;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A command whose delegate can be executed.
    /// </summary>
    public class DelegateCommandAsync : DelegateCommand, IAsyncCommand
    {
        /// <summary>
        /// All execution behaviour comes from Prism's DelegateCommand. This type adds only the
        /// IAsyncCommand interface.
        /// </summary>
        public DelegateCommandAsync(Action executeMethod) : base(executeMethod)
        {
        }

        public DelegateCommandAsync(Action executeMethod, Func<bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
