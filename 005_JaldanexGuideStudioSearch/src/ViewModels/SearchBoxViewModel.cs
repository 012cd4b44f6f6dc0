using System.Windows.Input;
using Jaldanex.Guide.Studio.Search.Controller;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The search box of the main window: starts a text search and moves through the results.
    /// </summary>
    internal class SearchBoxViewModel : ViewModel
    {
        private string _text;
        private bool _hasNoResult;

        /// <summary>
        /// Creates the search box of the controller.
        /// </summary>
        public SearchBoxViewModel(SearchController controller)
        {
            SearchCommand = new DelegateCommand(() => controller.Search(Text).FireAndForget());
            SelectNextCommand = NavigationCommand(controller, SearchNavigationEventArgs.NavigationType.SelectNextSearchResult);
            SelectPreviousCommand = NavigationCommand(controller, SearchNavigationEventArgs.NavigationType.SelectPreviousSearchResult);
            JumpCommand = NavigationCommand(controller, SearchNavigationEventArgs.NavigationType.JumpToSearchResult);
            controller.SearchCompleted += (sender, args) => HasNoResult = !args.HasSearchResult;
        }

        /// <summary>
        /// Gets or sets the searched text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary>
        /// Gets whether the last finished search found nothing.
        /// </summary>
        public bool HasNoResult
        {
            get { return _hasNoResult; }
            private set { SetProperty(ref _hasNoResult, value); }
        }

        /// <summary>
        /// Gets the command that searches the text.
        /// </summary>
        public ICommand SearchCommand { get; }

        /// <summary>
        /// Gets the command that selects the next result.
        /// </summary>
        public ICommand SelectNextCommand { get; }

        /// <summary>
        /// Gets the command that selects the previous result.
        /// </summary>
        public ICommand SelectPreviousCommand { get; }

        /// <summary>
        /// Gets the command that jumps to the selected result.
        /// </summary>
        public ICommand JumpCommand { get; }

        private static ICommand NavigationCommand(SearchController controller, SearchNavigationEventArgs.NavigationType type)
        {
            return new DelegateCommand(() => controller.Overlay.OnNavigateSearch(new SearchNavigationEventArgs(type)));
        }
    }
}
