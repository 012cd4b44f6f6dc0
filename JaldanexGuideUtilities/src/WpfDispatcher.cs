using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// The program's <see cref="IDispatcher"/>: forwards to the dispatcher of the WPF application thread.
    /// </summary>
    [Export(typeof(IDispatcher))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WpfDispatcher : IDispatcher
    {
        /// <summary>
        /// Queues the action on the WPF thread; without a running application it runs at once.
        /// </summary>
        public Task InvokeAsync(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
            {
                action();
                return Task.CompletedTask;
            }

            return dispatcher.InvokeAsync(action).Task;
        }
    }
}
