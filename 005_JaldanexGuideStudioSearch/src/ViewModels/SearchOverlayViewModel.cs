/*
 * Holds the state of a search overlay: result categories, filters, the selected result and
 * reference, a preview, and command properties that the host assigns. A text search cancels any
 * running request and marks the old results for a deferred clear. It then starts a SearchRequest
 * whose reported batches go through OnReportResult into ReportSingleResult, which asks
 * SearchResultFactories for a category, name, icon and jump target and adds an item view model. A
 * reference search instead clears at once and reports a single part. Next and previous navigation
 * is handed to a SearchResultNavigator built over the same Categories collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchOverlayViewModel : ViewModel
    {
        /// <summary>
        /// Built once over Categories, so it sees every category and item added later. Its
        /// selections go through SelectResultCommand, the same path a user selection takes.
        /// </summary>
        private readonly SearchResultNavigator _resultNavigator;

        private ISearchPreviewViewModel _preview;
        private IModelPart _previewPart;

        private SearchResultItemViewModel _selectedResult;

        private SearchResultItemViewModel _selectedReference;

        /// <summary>
        /// Deferred-clear flag. RequestClearResults sets it when a search starts, and
        /// ClearResultsIfRequested consumes it at most once, so old hits stay visible until the
        /// first new batch arrives or the request finishes.
        /// </summary>
        private bool _clearResults;

        /// <summary>
        /// The request currently running, or null when idle. IsSearchActive is derived from it.
        /// </summary>
        private SearchRequest _activeSearchRequest;

        private bool _isOpen;

        private int _resultItemCount;

        private ICommand _selectResultCommand;
        private ICommand _selectReferenceCommand;
        private ICommand _focusResultCommand;
        private ICommand _focusReferenceCommand;
        private ICommand _closeOverlayCommand;
        private ICommand _refreshOverlayCommand;

        /// <summary>
        /// The checked-out version at the time the last search or reference search began.
        /// </summary>
        private IVersion _searchedVersion;

        public bool IsSearchActive => ActiveSearchRequest != null;

        public ObservableCollection<SearchCategoryViewModel> Categories { get; }

        public ObservableCollection<SearchCategoryFilterViewModel> Filters { get; }

        public bool HasResultItems => ResultItemCount > 0;

        /// <summary>
        /// Counts the items added through AddResult since the last ClearResults. References held
        /// inside items are not counted.
        /// </summary>
        public int ResultItemCount
        {
            get { return _resultItemCount; }
            private set
            {
                // SetProperty reports a change only when the value differs, so HasResultItems is
                // raised just when the count actually moves, for example from 0 to 1 or back to 0.
                if (SetProperty(ref _resultItemCount, value))
                {
                    OnPropertyChanged(() => HasResultItems);
                }
            }
        }

        public ISearchPreviewViewModel Preview
        {
            get { return _preview; }
            set { SetProperty(ref _preview, value); }
        }

        public IModelPart PreviewPart
        {
            get { return _previewPart; }
            set { SetProperty(ref _previewPart, value); }
        }

        public SearchResultItemViewModel SelectedResult
        {
            get { return _selectedResult; }
            set { SetProperty(ref _selectedResult, value); }
        }

        public SearchResultItemViewModel SelectedReference
        {
            get { return _selectedReference; }
            set { SetProperty(ref _selectedReference, value); }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, value); }
        }

        public ICommand JumpToElementCommand { get; set; }

        public ICommand SelectResultCommand
        {
            get { return _selectResultCommand; }
            set { SetProperty(ref _selectResultCommand, value); }
        }

        public ICommand FocusResultCommand
        {
            get { return _focusResultCommand; }
            set { SetProperty(ref _focusResultCommand, value); }
        }

        public ICommand SelectReferenceCommand
        {
            get { return _selectReferenceCommand; }
            set { SetProperty(ref _selectReferenceCommand, value); }
        }

        public ICommand FocusReferenceCommand
        {
            get { return _focusReferenceCommand; }
            set { SetProperty(ref _focusReferenceCommand, value); }
        }

        public ICommand CloseOverlayCommand
        {
            get { return _closeOverlayCommand; }
            set { SetProperty(ref _closeOverlayCommand, value); }
        }

        public ICommand RefreshOverlayCommand
        {
            get { return _refreshOverlayCommand; }
            set { SetProperty(ref _refreshOverlayCommand, value); }
        }

        /// <summary>
        /// Unlike the other setters, this one raises IsSearchActive on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        private SearchRequest ActiveSearchRequest
        {
            get { return _activeSearchRequest; }
            set
            {
                _activeSearchRequest = value;
                OnPropertyChanged(() => IsSearchActive);
            }
        }

        public IVersion SearchedVersion
        {
            get { return _searchedVersion; }
            internal set
            {
                // The cast requires RefreshOverlayCommand to be a DelegateCommand whenever the
                // version actually changes, so that its CanExecute is re-evaluated against the new
                // version.
                if (SetProperty(ref _searchedVersion, value))
                {
                    ((DelegateCommand)RefreshOverlayCommand).RaiseCanExecuteChanged();
                }
            }
        }
        public Func<Task> LastSearchAction { get; set; }

        public EventHandler<LifeCycleEventArgs> OnResultLifecycleChanged { get; set; }

        public SearchOverlayViewModel()
        {
            Categories = new ObservableCollection<SearchCategoryViewModel>();
            Filters = new ObservableCollection<SearchCategoryFilterViewModel>();
            // The lambda reads SelectResultCommand when it is called, not when it is constructed,
            // so the command can be assigned after this constructor runs.
            _resultNavigator = new SearchResultNavigator(Categories, obj => SelectResultCommand.Execute(obj));
        }

        /// <summary>
        /// A selection that is not a result item, such as a category header, leaves SelectedResult
        /// null. Every category still receives the raw object so it can update its own header and
        /// item selection.
        /// </summary>
        public void SetSelectedResult(object selection)
        {
            SelectedResult = selection as SearchResultItemViewModel;

            foreach (var category in Categories)
            {
                category.SetSelection(selection);
            }
        }

        /// <summary>
        /// The order matters. Cancelling first keeps two requests from reporting into the same
        /// categories. The clear is only requested here, so the previous hits remain until new ones
        /// replace them.
        /// </summary>
        public async Task Search(ISearchService service, IProjectContext projectContext, string searchText, SearchResultFactories resultFactories, IDispatcher dispatcher)
        {
            await CancelActiveSearch();
            RequestClearResults();
            SearchedVersion = projectContext.DatabaseView.CheckedOutVersion;

            var request = new SearchRequest(service, projectContext, searchText, paths => OnReportResult(projectContext, paths, resultFactories), dispatcher);

            ActiveSearchRequest = request;

            try
            {
                await request.Start();

                // If the search reported no batch at all, the clear flag is still set. For
                // example, with 5 old hits and a new search that finds nothing, the list is
                // emptied here and the count becomes 0.
                ActiveSearchRequest = null;
                ClearResultsIfRequested();

                // Runs only when the request completes normally. A cancelled request ends in the
                // catch below and selects nothing.
                SelectFirstResult();
            }
            catch (OperationCanceledException)
            {
                // Search was cancelled.
            }
        }

        /// <summary>
        /// Clears at once rather than deferring, then reports just the given part. The category
        /// that receives it is made visible, because a reference search shows that one hit.
        /// </summary>
        public async Task ReferenceSearch(IProjectContext projectContext, IModelPart modelPart, SearchResultFactories resultFactories)
        {
            await CancelActiveSearch();
            ClearResults();
            SearchedVersion = projectContext.DatabaseView.CheckedOutVersion;

            var matchCategory = ReportSingleResult(projectContext, modelPart, resultFactories);
            // Null when the part was rejected, in which case no category is made visible and the
            // list stays empty.
            if (matchCategory != null) matchCategory.IsVisible = true;

            SelectFirstResult();
        }

        /// <summary>
        /// Leaves an existing selection untouched, including one the user made while batches were
        /// still arriving.
        /// </summary>
        public void SelectFirstResult()
        {
            if (!IsAnySelected())
            {
                _resultNavigator.SelectFirstResultItem();
            }
        }

        /// <summary>
        /// Next and previous steps start from the selected result or, failing that, the selected
        /// category header. Navigation types not listed here are ignored.
        /// </summary>
        public void OnNavigateSearch(SearchNavigationEventArgs args)
        {
            switch (args.Type)
            {
                case SearchNavigationEventArgs.NavigationType.SelectNextSearchResult:
                    _resultNavigator.SelectNext(SelectedResultOrHeader);
                    break;
                case SearchNavigationEventArgs.NavigationType.SelectPreviousSearchResult:
                    _resultNavigator.SelectPrevious(SelectedResultOrHeader);
                    break;
                case SearchNavigationEventArgs.NavigationType.JumpToSearchResult:
                    // Jumping uses only SelectedResult. When just a header is selected,
                    // JumpToElement receives null and returns without acting.
                    JumpToElement(SelectedResult);
                    break;
            }
        }

        private void JumpToElement(object selectedItem)
        {
            var item = selectedItem as SearchResultItemViewModel;
            if (item == null)
            {
                return;
            }

            // The Where filter drops the command when CanExecute is false for this item, and
            // Invoke then does nothing.
            var command = Optional.FromValue(JumpToElementCommand).Where(cmd => cmd.CanExecute(item));
            command.Invoke(cmd => cmd.Execute(item));
        }

        /// <summary>
        /// The selected result, else the selected category header, else null.
        /// </summary>
        private object SelectedResultOrHeader => (object)SelectedResult ?? Categories.FirstOrDefault(category => category.IsSelected);

        /// <summary>
        /// A category counts as selected when its header is selected or when any of its items is
        /// selected.
        /// </summary>
        private bool IsAnySelected()
        {
            return Categories.Any(category => category.IsSelected || category.IsAnySelected());
        }

        /// <summary>
        /// Called once per reported batch. The first batch performs the pending clear before its
        /// own items are added, so old and new hits never appear mixed.
        /// </summary>
        private void OnReportResult(IProjectContext projectContext, IEnumerable<IModelPart> resultPaths, SearchResultFactories resultFactories)
        {
            ClearResultsIfRequested();
            foreach (var resultPath in resultPaths)
            {
                ReportSingleResult(projectContext, resultPath, resultFactories);
            }
        }

        /// <summary>
        /// Returns the category the item was added to. Returns null, adding nothing and leaving the
        /// count unchanged, when the part is no longer in the project, no category is found or no
        /// result factory handles the part.
        /// </summary>
        private SearchCategoryViewModel ReportSingleResult(IProjectContext projectContext, IModelPart resultPath, SearchResultFactories resultFactories)
        {
            if (resultPath.GetNearest<IModule>() == null)
            {
                return null;
            }

            var matchCategory = GetResultCategory(projectContext, resultPath, resultFactories);
            if (matchCategory == null)
            {
                return null;
            }

            // The category lookup above already goes through a result factory. This test stops
            // items from being built for parts that no result factory handles.
            if (!resultFactories.CanHandleResult(resultPath, projectContext))
            {
                return null;
            }

            // Each of these calls searches the result factory list again and uses the first
            // factory that accepts the part.
            var iconPart = resultFactories.GetResultIconPart(resultPath, projectContext);
            var jumpTarget = resultFactories.GetResultJumpTarget(resultPath, projectContext);
            var name = resultFactories.GetResultName(resultPath, projectContext);
            var resultItem = new SearchResultItemViewModel
            {
                Name = name,
                Part = resultPath,
                JumpTarget = jumpTarget,
                IconPart = iconPart,
                Parent = matchCategory
            };

            AddResult(matchCategory, resultItem);

            return matchCategory;
        }

        private void RequestClearResults()
        {
            _clearResults = true;
        }

        /// <summary>
        /// The flag is reset before clearing, so only the first caller after a new search empties
        /// the list and later batches simply add items.
        /// </summary>
        private void ClearResultsIfRequested()
        {
            if (!_clearResults)
            {
                return;
            }

            _clearResults = false;
            ClearResults();
        }

        private void ClearResults()
        {
            // The old hit's selection, preview and references go with it.
            SelectResultCommand.Execute(null);
            // Each category is emptied and its header deselected. Resetting the count through the
            // property raises HasResultItems when the count was above zero.
            foreach (var category in Categories)
            {
                category.ClearResults();
                category.IsSelected = false;
            }

            ResultItemCount = 0;
        }

        /// <summary>
        /// The only place the count grows, which keeps ResultItemCount equal to the number of items
        /// added to categories since the last clear.
        /// </summary>
        private void AddResult(SearchCategoryViewModel categoryVm, SearchResultItemViewModel resultVm)
        {
            categoryVm.AddResult(resultVm);

            ResultItemCount += 1;
        }

        /// <summary>
        /// Maps the factory's category to the view model whose Category equals it. Returns null
        /// when the factory gives no category or when no view model in Categories matches.
        /// </summary>
        private SearchCategoryViewModel GetResultCategory(IProjectContext projectContext, IModelPart resultPath, SearchResultFactories resultFactories)
        {
            var category = resultFactories.GetResultCategory(resultPath, projectContext);
            if (category == null)
            {
                return null;
            }

            return Categories.FirstOrDefault(vm => vm.Category == category);
        }

        /// <summary>
        /// ActiveSearchRequest is set to null before awaiting Cancel, so IsSearchActive turns false
        /// at once. The cancelled request's own Search call then ends in its catch block.
        /// </summary>
        private async Task CancelActiveSearch()
        {
            var activeSearchRequest = ActiveSearchRequest;
            if (activeSearchRequest == null)
            {
                return;
            }

            try
            {
                ActiveSearchRequest = null;
                await activeSearchRequest.Cancel();
            }
            catch (OperationCanceledException)
            {
                // Previous search cancelled by new search. Should be considered as successful.
            }
        }
    }
}
