using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Model.Actions.Search
{
    /// <summary>
    /// One run of the text search: reads the service's batches one by one on the UI thread and
    /// reports each non-empty batch there. After Cancel no batch is reported and Start ends with
    /// an OperationCanceledException.
    /// </summary>
    public class SearchRequest
    {
        private readonly ISearchService _service;
        private readonly IProjectContext _projectContext;
        private readonly string _searchText;
        private readonly Action<IEnumerable<IModelPart>> _reportResult;
        private readonly IDispatcher _dispatcher;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private Task _running;

        /// <summary>
        /// Creates the request; nothing runs before Start.
        /// </summary>
        public SearchRequest(ISearchService service, IProjectContext projectContext, string searchText,
                             Action<IEnumerable<IModelPart>> reportResult, IDispatcher dispatcher)
        {
            _service = service;
            _projectContext = projectContext;
            _searchText = searchText;
            _reportResult = reportResult;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Runs the search; the task ends after the last batch was reported.
        /// </summary>
        public Task Start()
        {
            return _running = Run(_cancellation.Token);
        }

        /// <summary>
        /// Stops the search; the task ends once it stopped, with an OperationCanceledException
        /// when the search was still running.
        /// </summary>
        public async Task Cancel()
        {
            _cancellation.Cancel();
            if (_running != null)
            {
                await _running;
            }
        }

        private async Task Run(CancellationToken token)
        {
            IEnumerator<IEnumerable<IModelPart>> batches = null;
            var hasMore = true;
            try
            {
                while (hasMore)
                {
                    // Each batch is read and reported in one step on the UI thread, where Cancel
                    // runs too, so no batch is reported once Cancel was called.
                    await _dispatcher.InvokeAsync(() =>
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        batches = batches ?? _service.Find(_projectContext, _searchText).GetEnumerator();
                        hasMore = batches.MoveNext();
                        var batch = hasMore ? batches.Current.ToList() : null;
                        if (batch?.Count > 0)
                        {
                            _reportResult(batch);
                        }
                    });
                    token.ThrowIfCancellationRequested();
                }
            }
            finally
            {
                batches?.Dispose();
            }
        }
    }
}
