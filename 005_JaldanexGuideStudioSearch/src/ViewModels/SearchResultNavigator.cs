/*
 * Moves the selection in a categorised search result list forward or backward by one item,
 * crossing into the next or previous category when the current one runs out. Only categories that
 * are visible and have results are entered. The navigator keeps no selection of its own: callers
 * pass the currently selected object, and every change goes through the constructor's callback.
 * Past the last non-empty category, SelectNext selects nothing, so the selection does not wrap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchResultNavigator
    {
        /// <summary>
        /// The list order decides which category counts as next or previous.
        /// </summary>
        private readonly IList<SearchCategoryViewModel> _categories;

        private readonly Action<SearchResultItemViewModel> _setSelectionCallback;


        public SearchResultNavigator(IList<SearchCategoryViewModel> categories, Action<SearchResultItemViewModel> setSelectionCallback)
        {
            _categories = categories;
            _setSelectionCallback = setSelectionCallback;
        }

        public void SelectFirstResultItem()
        {
            var category = _categories.FirstOrDefault(HasResultItems);
            SelectFirstInCategory(category);
        }

        private bool SelectFirstInCategory(SearchCategoryViewModel category)
        {
            var result = GetResultItems(category).FirstOrDefault();
            return SelectResultItem(result);
        }

        private void SelectLast()
        {
            var category = _categories.LastOrDefault(HasResultItems);
            SelectLastInCategory(category);
        }

        private bool SelectLastInCategory(SearchCategoryViewModel category)
        {
            var result = GetResultItems(category).LastOrDefault();
            return SelectResultItem(result);
        }

        public void SelectNext(object selectedItem)
        {
            if (selectedItem == null)
            {
                SelectFirstResultItem();
                return;
            }

            // A selected category header selects its first result. For any other object the cast
            // yields null, GetResultItems returns nothing, and the search continues below.
            var category = selectedItem as SearchCategoryViewModel;

            if (SelectFirstInCategory(category))
            {
                return;
            }

            category = GetResultItemCategory(selectedItem);

            if (SelectNextInCategory(category, selectedItem))
            {
                return;
            }

            // The current category is exhausted, so the selection jumps to the first item of the
            // next visible category that has results. If no such category follows, nothing is
            // selected.
            var nextCategory = GetNextCategory(category);
            SelectFirstInCategory(nextCategory);
        }

        private bool SelectNextInCategory(SearchCategoryViewModel category, object selectedItem)
        {
            var results = GetResultItems(category);
            var index = results.IndexOf(selectedItem) + 1;
            return SelectResultItem(results, index);
        }

        private SearchCategoryViewModel GetNextCategory(SearchCategoryViewModel category)
        {
            // Example: with categories A, B and C where B is hidden, the next category after A is
            // C. A null category matches no entry, so everything is skipped and null is returned.
            return _categories.SkipWhile((cat) => cat != category).Skip(1).FirstOrDefault(HasResultItems);
        }

        private SearchCategoryViewModel GetPreviousCategory(SearchCategoryViewModel category)
        {
            // IList has no Reverse member, so this calls LINQ Reverse, which yields a reversed
            // sequence without reordering the shared list.
            return _categories.Reverse().SkipWhile((cat) => cat != category).Skip(1).FirstOrDefault(HasResultItems);
        }

        private SearchCategoryViewModel GetResultItemCategory(object selectedItem)
        {
            var result = selectedItem as SearchResultItemViewModel;

            if (result == null)
            {
                return null;
            }

            return result.Parent as SearchCategoryViewModel;
        }

        public void SelectPrevious(object selectedItem)
        {
            if (selectedItem == null)
            {
                SelectLast();
                return;
            }

            var category = GetResultItemCategory(selectedItem);

            if (SelectPreviousInCategory(category, selectedItem))
            {
                return;
            }

            SelectLastInPreviousCategory(category);
        }

        private bool SelectLastInPreviousCategory(SearchCategoryViewModel category)
        {
            var prevCategory = GetPreviousCategory(category);
            return SelectLastInCategory(prevCategory);
        }

        private bool SelectPreviousInCategory(SearchCategoryViewModel category, object selectedItem)
        {
            var results = GetResultItems(category);
            var index = results.IndexOf(selectedItem) - 1;
            return SelectResultItem(results, index);
        }

        /// <summary>
        /// Expects a non-null category. Both the results flag and visibility must hold for a
        /// category to be entered.
        /// </summary>
        private bool HasResultItems(SearchCategoryViewModel category)
        {
            return category.HasResultItems && category.IsVisible;
        }

        private IEnumerable<SearchResultItemViewModel> GetResultItems(SearchCategoryViewModel category)
        {
            if (category == null)
            {
                return Enumerable.Empty<SearchResultItemViewModel>();
            }

            // Cast throws InvalidCastException during enumeration if Results holds anything other
            // than SearchResultItemViewModel.
            return category.Results.Cast<SearchResultItemViewModel>();
        }
        private bool SelectResultItem(IEnumerable<SearchResultItemViewModel> results, int index)
        {
            if (results == null)
            {
                return false;
            }

            // A negative index selects nothing and returns false, which makes SelectPrevious move
            // to the last item of the previous category.
            if (index < 0)
            {
                return false;
            }

            // An index past the end yields null, so SelectResultItem returns false and SelectNext
            // moves on to the next category.
            var result = results.Skip(index).FirstOrDefault();

            return SelectResultItem(result);
        }

        private bool SelectResultItem(SearchResultItemViewModel resultItem)
        {
            if (resultItem == null)
            {
                return false;
            }

            _setSelectionCallback.Invoke(resultItem);

            return true;
        }
    }
}
