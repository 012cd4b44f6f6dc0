using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Tests.Support
{
    /// <summary>
    /// Test double for the WPF thread's dispatcher: runs each action at once.
    /// </summary>
    public class ImmediateDispatcher : IDispatcher
    {
        /// <inheritdoc />
        public Task InvokeAsync(Action action)
        {
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
