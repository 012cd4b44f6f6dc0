/*
 * Checkable menu item that toggles a search category filter, showing the category icon. Its Header
 * is a formatted hide or show text built from the lowercased category tooltip, and it is rebuilt
 * whenever IsChecked changes.
 */
using System.Windows.Input;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchCategoryFilterViewModel : ViewModel, IMenuItemViewModel
    {
        private readonly string _categoryToolTip;
        private object _header;
        private bool _isChecked;

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public object Header
        {
            get => _header;
            private set => SetProperty(ref _header, value);
        }

        public object Icon { get; }

        public bool IsCheckable => true;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The header is rebuilt only when SetProperty reports a change, so setting the
                // same value leaves it as it is.
                if (SetProperty(ref _isChecked, value))
                {
                    UpdateHeader();
                }
            }
        }

        public bool IsVisible => true;

        public bool RecognizesAccessKey { get; set; }

        public System.Collections.Generic.IEnumerable<IMenuItemViewModel> Items => null;

        public MenuGroup Group => MenuGroup.Default;

        public int Order { get; set; }

        public SearchCategoryFilterViewModel(SearchCategory category)
        {
            // Temporary; UpdateHeader replaces it with the formatted text before the constructor
            // returns.
            Header = category.Name;
            Icon = category.IconKey;
            IsChecked = true;
            // A null tooltip becomes an empty string, so the format argument is never null.
            _categoryToolTip = category.Tooltip?.ToLower() ?? string.Empty;

            // Called again because the IsChecked assignment above already ran UpdateHeader before
            // _categoryToolTip was set.
            UpdateHeader();
        }

        public void Dispose()
        {
        }

        private void UpdateHeader()
        {
            // A checked (shown) category offers the hide text, and an unchecked one offers the
            // show text.
            string toolTipFormatString =
                    IsChecked ? Resources.SearchBox_HideCategory_ToolTip :
                                Resources.SearchBox_ShowCategory_ToolTip;
            Header = string.Format(toolTipFormatString, _categoryToolTip);
        }
    }
}
