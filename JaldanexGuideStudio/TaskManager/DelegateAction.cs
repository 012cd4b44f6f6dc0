using System;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using log4net;

namespace Jaldanex.Guide.Studio.TaskManager
{
    /// <summary>
    /// An action that runs in the queue of <see cref="ModelAction"/>, behind the queued model actions.
    /// </summary>
    public class DelegateAction
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DelegateAction));

        private readonly Action _action;
        private readonly CancellationToken _cancellationToken;
        private readonly bool _reportErrors;

        /// <summary>
        /// Creates the action <paramref name="name"/>; when <paramref name="reportErrors"/> is true a failure is
        /// logged instead of ending the task with it.
        /// </summary>
        public DelegateAction(Action action, string name, CancellationToken cancellationToken, bool reportErrors)
        {
            _action = action;
            Name = name;
            _cancellationToken = cancellationToken;
            _reportErrors = reportErrors;
        }

        /// <summary>
        /// The name of the action.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Queues the action; it is skipped when cancelled before it runs. The task ends after it.
        /// </summary>
        public async Task ExecuteQueued()
        {
            try
            {
                await ModelAction.Enqueue(() =>
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    _action();
                });
            }
            catch (Exception e) when (_reportErrors && !(e is OperationCanceledException))
            {
                Log.Error($"The action '{Name}' failed.", e);
            }
        }
    }
}
