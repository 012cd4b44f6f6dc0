using System;

namespace Jaldanex.Guide.Studio.Utilities
{
    /// <summary>
    /// Asks the search to move to the next or previous result or to jump to the selected one.
    /// </summary>
    public class SearchNavigationEventArgs : EventArgs
    {
        /// <summary>
        /// The kinds of search navigation.
        /// </summary>
        public enum NavigationType
        {
            /// <summary>Select the next result.</summary>
            SelectNextSearchResult,

            /// <summary>Select the previous result.</summary>
            SelectPreviousSearchResult,

            /// <summary>Open the selected result.</summary>
            JumpToSearchResult
        }

        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public SearchNavigationEventArgs(NavigationType type)
        {
            Type = type;
        }

        /// <summary>
        /// Gets the kind of navigation.
        /// </summary>
        public NavigationType Type { get; }
    }
}
