/*
 * Event data with one read-only flag, set at construction, telling whether a search has a result.
 */
using System;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchResultEventArgs : EventArgs
    {
        public bool HasSearchResult { get; }

        public SearchResultEventArgs(bool hasSearchResult)
        {
            HasSearchResult = hasSearchResult;
        }
    }
}
