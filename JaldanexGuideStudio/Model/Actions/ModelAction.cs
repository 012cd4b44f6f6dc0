using System;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions
{
    /// <summary>
    /// When a model action runs.
    /// </summary>
    public enum ExecutionMode
    {
        /// <summary>At once, on the calling thread.</summary>
        Synchronous,

        /// <summary>After every action queued before it, on the calling thread's context.</summary>
        Queued,

        /// <summary>Later, on the calling thread's context, without waiting for the queue.</summary>
        Asynchronous
    }

    /// <summary>
    /// Runs changes of the model in a write session. The returned task completes after the change is in
    /// the model, its notifications have been raised and the session has committed.
    /// </summary>
    public static class ModelAction
    {
        private static readonly object QueueLock = new object();
        private static Task _queueTail = Task.CompletedTask;

        /// <summary>
        /// Runs <paramref name="action"/> in a write session and returns its result.
        /// </summary>
        public static Task<T> Execute<T>(this IProjectContext projectContext, Func<IWriteSession, T> action, ExecutionMode mode = default)
        {
            return projectContext.Execute((session, transaction) => action(session), mode);
        }

        /// <summary>
        /// Runs <paramref name="action"/> in a write session.
        /// </summary>
        public static Task Execute(this IProjectContext projectContext, Action<IWriteSession> action, ExecutionMode mode = default)
        {
            return projectContext.Execute((session, transaction) =>
            {
                action(session);
                return true;
            }, mode);
        }

        /// <summary>
        /// Runs <paramref name="action"/> in a write session with its transaction and returns its result.
        /// </summary>
        public static Task<T> Execute<T>(this IProjectContext projectContext, Func<IWriteSession, ITransaction, T> action, ExecutionMode mode = default)
        {
            T Run()
            {
                using (var session = projectContext.BeginWriteSession())
                {
                    var result = action(session, new Transaction(session));
                    session.Commit();
                    return result;
                }
            }

            switch (mode)
            {
                case ExecutionMode.Queued:
                    return Enqueue(Run);
                case ExecutionMode.Asynchronous:
                    var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
                    Post(SynchronizationContext.Current, () => RunInto(completion, Run), true);
                    return completion.Task;
                default:
                    try
                    {
                        return Task.FromResult(Run());
                    }
                    catch (Exception e)
                    {
                        return Task.FromException<T>(e);
                    }
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> after every action queued before it (model actions in
        /// <see cref="ExecutionMode.Queued"/> mode and other queued work), on the calling thread's context.
        /// </summary>
        public static Task<T> Enqueue<T>(Func<T> action)
        {
            var context = SynchronizationContext.Current;
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (QueueLock)
            {
                var previous = _queueTail;
                _queueTail = completion.Task.ContinueWith(_ => { }, TaskScheduler.Default);
                previous.ContinueWith(_ => Post(context, () => RunInto(completion, action), false), TaskScheduler.Default);
            }

            return completion.Task;
        }

        /// <summary>
        /// Runs <paramref name="action"/> after every action queued before it.
        /// </summary>
        public static Task Enqueue(Action action)
        {
            return Enqueue(() =>
            {
                action();
                return true;
            });
        }

        private static void Post(SynchronizationContext context, Action action, bool forceLater)
        {
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else if (forceLater)
            {
                Task.Run(action);
            }
            else
            {
                action();
            }
        }

        private static void RunInto<T>(TaskCompletionSource<T> completion, Func<T> action)
        {
            try
            {
                completion.SetResult(action());
            }
            catch (Exception e)
            {
                completion.SetException(e);
            }
        }

        private sealed class Transaction : ITransaction
        {
            public Transaction(IWriteSession session)
            {
                Session = session;
            }

            public IWriteSession Session { get; }

            public IProjectContext ProjectContext => Session.ProjectContext;
        }
    }
}
