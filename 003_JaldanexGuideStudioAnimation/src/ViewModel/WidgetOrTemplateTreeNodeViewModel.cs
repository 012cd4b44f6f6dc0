/*
 * Tree node for a widget or template, or a header-only node with null Data. Its children are
 * filtered through their default WPF collection view. UpdateFilter pushes the query to every
 * descendant before refreshing this node's view, so each child's visible children are current when
 * this node tests it. A child stays visible if its header matches the query or any of its own
 * children are still visible.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class WidgetOrTemplateTreeNodeViewModel : Ui.Mvvm.ViewModel
    {
        private bool _isExpanded;
        private FilterQuery _filterQuery = new FilterQuery(string.Empty);
        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> _children;
        private ICollectionView _collectionView;

        public string Header { get; private set; }

        public WidgetOrTemplate Data { get; private set; }

        public IEnumerable<WidgetOrTemplateTreeNodeViewModel> Children
        {
            get { return _children; }
            set
            {
                // A null or unchanged value returns early, so the collection view and its filter
                // from the previous children stay in place.
                if (!SetProperty(ref _children, value, nameof(Children)) || value == null)
                {
                    return;
                }

                SetFilter(_children);
            }
        }

        private void SetFilter(IEnumerable<WidgetOrTemplateTreeNodeViewModel> children)
        {
            // GetDefaultView returns the view shared by every binding to the same collection, so
            // the filter applies wherever these children are shown.
            _collectionView = CollectionViewSource.GetDefaultView(children);
            _collectionView.Filter = FilterChild;
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value, nameof(IsExpanded)); }
        }

        public static WidgetOrTemplateTreeNodeViewModel FromElement(WidgetOrTemplate element, IViewModel parent)
        {
            return new WidgetOrTemplateTreeNodeViewModel
            {
                Data = element,
                Header = element.Element.Name,
                Parent = parent
            };
        }

        public static WidgetOrTemplateTreeNodeViewModel FromHeader(string header, IViewModel parent)
        {
            return new WidgetOrTemplateTreeNodeViewModel
            {
                Data = null,
                Header = header,
                Parent = parent,
            };
        }

        private WidgetOrTemplateTreeNodeViewModel()
        {
            // Assigning through the setter creates _collectionView, so UpdateFilter and
            // HasFilteredChildren always find a view.
            Children = Enumerable.Empty<WidgetOrTemplateTreeNodeViewModel>();
        }

        public void UpdateFilter(FilterQuery filterText)
        {
            _filterQuery = filterText;

            foreach (var child in Children)
            {
                child.UpdateFilter(filterText);
            }

            // Refreshed only after all children are updated, because FilterChild reads each
            // child's already filtered view.
            _collectionView.Refresh();
        }

        private bool FilterChild(object child)
        {
            var node = (WidgetOrTemplateTreeNodeViewModel)child;
            return HasFilteredChildren(node) || MatchFilter(node);
        }

        private static bool HasFilteredChildren(WidgetOrTemplateTreeNodeViewModel node)
        {
            // Reads the child's own filtered default view; empty means none of its children passed
            // its filter.
            return !CollectionViewSource.GetDefaultView(node.Children).IsEmpty;
        }

        private bool MatchFilter(WidgetOrTemplateTreeNodeViewModel node)
        {
            return FilterUtils.Filter(node.Header, _filterQuery);
        }
    }
}
