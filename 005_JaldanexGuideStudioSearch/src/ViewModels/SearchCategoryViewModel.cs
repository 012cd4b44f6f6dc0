using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// One category of the overlay with its results, kept sorted by the category's comparer.
    /// </summary>
    internal class SearchCategoryViewModel : ViewModel
    {
        private readonly ObservableCollection<SearchResultItemViewModel> _results = new ObservableCollection<SearchResultItemViewModel>();
        private bool _isSelected;
        private bool _isVisible = true;

        /// <summary>
        /// Creates the category; results are ordered by the comparer.
        /// </summary>
        public SearchCategoryViewModel(SearchCategory category, IComparer comparer)
        {
            Category = category;
            Comparer = comparer;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        public SearchCategory Category { get; }

        /// <summary>
        /// Gets the order of the results.
        /// </summary>
        public IComparer Comparer { get; }

        /// <summary>
        /// Gets the results in sort order.
        /// </summary>
        public IEnumerable Results => _results;

        /// <summary>
        /// Gets whether the category holds a result.
        /// </summary>
        public bool HasResultItems => _results.Count > 0;

        /// <summary>
        /// Gets or sets whether the category itself is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        /// <summary>
        /// Gets or sets whether the category is shown (its filter).
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// Tells whether one of the results is selected.
        /// </summary>
        public bool IsAnySelected()
        {
            return _results.Any(result => result.IsSelected);
        }

        /// <summary>
        /// Marks the category and each result as selected exactly when it is the selection.
        /// </summary>
        public void SetSelection(object selection)
        {
            IsSelected = selection == this;
            foreach (var result in _results)
            {
                result.IsSelected = result == selection;
            }
        }

        /// <summary>
        /// Removes every result.
        /// </summary>
        public void ClearResults()
        {
            _results.Clear();
            OnPropertyChanged(() => HasResultItems);
        }

        /// <summary>
        /// Inserts the result after all results that do not sort after it.
        /// </summary>
        public void AddResult(SearchResultItemViewModel result)
        {
            var index = 0;
            while (index < _results.Count && Comparer.Compare(_results[index], result) <= 0)
            {
                index++;
            }

            _results.Insert(index, result);
            OnPropertyChanged(() => HasResultItems);
        }
    }
}
