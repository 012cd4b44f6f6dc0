/*
 * Shows the same hierarchy as two side-by-side TreeViews, a header column and a content column,
 * that act like one grid. The ScrollViewers inside the two trees are found once each tree has
 * loaded, and every vertical scroll in one is copied to the other. A separate template ScrollBar
 * mirrors the content tree's horizontal range through two-way bindings and, when dragged, scrolls
 * the content horizontally. A selection made in either tree becomes SelectedItem, and items
 * implementing ISelectable get IsSelected set and cleared to match.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Jaldanex.Guide.Studio.Tools;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    /// <summary>
    /// All three parts are required; if any is missing, OnApplyTemplate wires nothing.
    /// </summary>
    [TemplatePart(Name = PART_HEADER_TREE, Type = typeof(TreeView))]
    [TemplatePart(Name = PART_CONTENT_TREE, Type = typeof(TreeView))]
    [TemplatePart(Name = PART_SCROLL_BAR, Type = typeof(ScrollBar))]
    public class TreeGrid : Control
    {
        private const string PART_HEADER_TREE = "PART_HeaderTree";
        private const string PART_CONTENT_TREE = "PART_ContentTree";
        private const string PART_SCROLL_BAR = "PART_ScrollBar";

        public static readonly DependencyProperty HeaderColumnHeaderProperty =
            DependencyProperty.Register(
                nameof(HeaderColumnHeader),
                typeof(object),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ContentColumnHeaderProperty =
            DependencyProperty.Register(
                nameof(ContentColumnHeader),
                typeof(object),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderColumnItemTemplateProperty =
            DependencyProperty.Register(
                nameof(HeaderColumnItemTemplate),
                typeof(DataTemplate),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ContentColumnItemTemplateProperty =
            DependencyProperty.Register(
                nameof(ContentColumnItemTemplate),
                typeof(DataTemplate),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderColumnItemContainerStyleProperty =
            DependencyProperty.Register(
                nameof(HeaderColumnItemContainerStyle),
                typeof(Style),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderColumnItemContainerStyleSelectorProperty =
            DependencyProperty.Register(
                nameof(HeaderColumnItemContainerStyleSelector),
                typeof(StyleSelector),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ContentColumnItemContainerStyleProperty =
            DependencyProperty.Register(
                nameof(ContentColumnItemContainerStyle),
                typeof(Style),
                typeof(TreeGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ContentColumnItemContainerStyleSelectorProperty =
           DependencyProperty.Register(
               nameof(ContentColumnItemContainerStyleSelector),
               typeof(StyleSelector),
               typeof(TreeGrid),
               new PropertyMetadata(null));

        /// <summary>
        /// Can be set from either tree or from outside, for example by
        /// SelectCurveRowOnClickBehavior; the change callback keeps ISelectable.IsSelected in step.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(object),
                typeof(TreeGrid),
                new PropertyMetadata(null, OnSelectedItemChanged));

        /// <summary>
        /// Null until the matching tree raises Loaded, because a TreeView's inner visual tree is
        /// not built before then.
        /// </summary>
        private ScrollViewer _headerScrollViewer;
        private ScrollViewer _contentScrollViewer;
        private TreeView _headerTree;
        private TreeView _contentTree;
        private ScrollBar _scrollBar;

        static TreeGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeGrid), new FrameworkPropertyMetadata(typeof(TreeGrid)));
        }

        public object HeaderColumnHeader
        {
            get => GetValue(HeaderColumnHeaderProperty);
            set => SetValue(HeaderColumnHeaderProperty, value);
        }

        public object ContentColumnHeader
        {
            get => GetValue(ContentColumnHeaderProperty);
            set => SetValue(ContentColumnHeaderProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate HeaderColumnItemTemplate
        {
            get => (DataTemplate)GetValue(HeaderColumnItemTemplateProperty);
            set => SetValue(HeaderColumnItemTemplateProperty, value);
        }

        public DataTemplate ContentColumnItemTemplate
        {
            get => (DataTemplate)GetValue(ContentColumnItemTemplateProperty);
            set => SetValue(ContentColumnItemTemplateProperty, value);
        }

        public Style HeaderColumnItemContainerStyle
        {
            get => (Style)GetValue(HeaderColumnItemContainerStyleProperty);
            set => SetValue(HeaderColumnItemContainerStyleProperty, value);
        }

        public StyleSelector HeaderColumnItemContainerStyleSelector
        {
            get => (StyleSelector)GetValue(HeaderColumnItemContainerStyleSelectorProperty);
            set => SetValue(HeaderColumnItemContainerStyleSelectorProperty, value);
        }

        public Style ContentColumnItemContainerStyle
        {
            get => (Style)GetValue(ContentColumnItemContainerStyleProperty);
            set => SetValue(ContentColumnItemContainerStyleProperty, value);
        }

        public StyleSelector ContentColumnItemContainerStyleSelector
        {
            get => (StyleSelector)GetValue(ContentColumnItemContainerStyleSelectorProperty);
            set => SetValue(ContentColumnItemContainerStyleSelectorProperty, value);
        }

        /// <summary>
        /// Static callback required by the property metadata; it forwards to the instance method.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            (dependencyObject as TreeGrid)?.OnSelectedItemChanged(args);
        }

        /// <summary>
        /// Clearing the old item before setting the new one means an item set again to itself ends
        /// up selected, because a property change only fires when the value actually differs.
        /// </summary>
        private void OnSelectedItemChanged(DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue is ISelectable oldValue)
            {
                oldValue.IsSelected = false;
            }

            if (args.NewValue is ISelectable newValue)
            {
                newValue.IsSelected = true;
            }
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Detaching from the previous parts comes first, so handlers are not left on parts from an
        /// old template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_headerTree != null)
            {
                _headerTree.Loaded -= OnHeaderTreeLoaded;
                _headerTree.Unloaded -= OnHeaderTreeUnloaded;
                _headerTree.SelectedItemChanged -= OnSelectionChanged;
            }

            if (_contentTree != null)
            {
                _contentTree.Loaded -= OnContentTreeLoaded;
                _contentTree.Unloaded -= OnContentTreeUnloaded;
                _contentTree.SelectedItemChanged -= OnSelectionChanged;
            }

            if (_scrollBar != null)
            {
                _scrollBar.Scroll -= OnScroll;
            }

            base.OnApplyTemplate();

            _headerTree = GetTreeView(PART_HEADER_TREE);
            _contentTree = GetTreeView(PART_CONTENT_TREE);
            _scrollBar = GetTemplateChild(PART_SCROLL_BAR) as ScrollBar;

            // The fields still hold whatever was found, so a later OnApplyTemplate can safely try
            // to detach from them.
            if (_headerTree == null || _contentTree == null || _scrollBar == null)
            {
                return;
            }

            _scrollBar.Scroll += OnScroll;

            _headerTree.Loaded += OnHeaderTreeLoaded;
            _headerTree.Unloaded += OnHeaderTreeUnloaded;
            _headerTree.SelectedItemChanged += OnSelectionChanged;

            _contentTree.Loaded += OnContentTreeLoaded;
            _contentTree.Unloaded += OnContentTreeUnloaded;
            _contentTree.SelectedItemChanged += OnSelectionChanged;
        }

        /// <summary>
        /// A null from either tree leaves SelectedItem as it is, so a tree losing its selection
        /// does not clear the grid's selection.
        /// </summary>
        private void OnSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            SelectedItem = e.NewValue;
        }

        /// <summary>
        /// The external bar only reports the drag; the content ScrollViewer is moved explicitly to
        /// the new value.
        /// </summary>
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            _contentScrollViewer?.ScrollToHorizontalOffset(e.NewValue);
        }

        private void OnHeaderTreeLoaded(object sender, RoutedEventArgs e)
        {
            OnTreeLoaded(_headerTree, out _headerScrollViewer, OnHeaderScrollChanged);
        }

        /// <summary>
        /// Besides hooking the vertical scroll sync, this links the external bar to the content
        /// viewer's own horizontal bar.
        /// </summary>
        private void OnContentTreeLoaded(object sender, RoutedEventArgs e)
        {
            OnTreeLoaded(_contentTree, out _contentScrollViewer, OnContentScrollChanged);

            // The standard ScrollViewer template names its horizontal bar
            // PART_HorizontalScrollBar; a custom template without it leaves the external bar
            // unbound.
            var contentTreeScrollBar = _contentScrollViewer?.FindVisualChild<ScrollBar>("PART_HorizontalScrollBar");
            if (contentTreeScrollBar == null)
            {
                return;
            }

            // Minimum, Maximum, Value and ViewportSize are bound so the external bar shows the
            // same range, position and thumb size as the content tree's own horizontal scroll.
            BindScrollBarProperty(RangeBase.MinimumProperty, contentTreeScrollBar, "Minimum");
            BindScrollBarProperty(RangeBase.MaximumProperty, contentTreeScrollBar, "Maximum");
            BindScrollBarProperty(RangeBase.ValueProperty, contentTreeScrollBar, "Value");
            BindScrollBarProperty(ScrollBar.ViewportSizeProperty, contentTreeScrollBar, "ViewportSize");
        }

        /// <summary>
        /// Binding on the external bar with the inner bar as Source; calling SetBinding again on a
        /// later Loaded replaces the earlier binding instead of adding one.
        /// </summary>
        private void BindScrollBarProperty(DependencyProperty property, object source, string path)
        {
            var binding = new Binding(path)
            {
                Source = source,
                Mode = BindingMode.TwoWay
            };

            _scrollBar.SetBinding(property, binding);
        }

        private void OnHeaderTreeUnloaded(object sender, RoutedEventArgs e)
        {
            OnTreeUnloaded(_headerScrollViewer, OnHeaderScrollChanged);
        }

        private void OnContentTreeUnloaded(object sender, RoutedEventArgs e)
        {
            OnTreeUnloaded(_contentScrollViewer, OnContentScrollChanged);
        }

        /// <summary>
        /// The found viewer is stored in the caller's field through the out parameter, so each tree
        /// keeps its own viewer and handler pair.
        /// </summary>
        private static void OnTreeLoaded(TreeView tree, out ScrollViewer scrollViewer, ScrollChangedEventHandler onScrollChanged)
        {
            scrollViewer = tree.FindVisualChild<ScrollViewer>();
            if (scrollViewer != null)
            {
                scrollViewer.ScrollChanged += onScrollChanged;
            }
        }

        /// <summary>
        /// Paired with OnTreeLoaded so an unloaded tree's viewer stops driving the other column;
        /// Loaded hooks it up again.
        /// </summary>
        private static void OnTreeUnloaded(ScrollViewer scrollViewer, ScrollChangedEventHandler onScrollChanged)
        {
            if (scrollViewer != null)
            {
                scrollViewer.ScrollChanged -= onScrollChanged;
            }
        }

        /// <summary>
        /// Header scrolling moves the content column to the same vertical offset, and the reverse
        /// handler below keeps the two in step.
        /// </summary>
        private void OnHeaderScrollChanged(object sender, ScrollChangedEventArgs args)
        {
            UpdateScrollViewerOffsets(_contentScrollViewer, args);
        }

        private void OnContentScrollChanged(object sender, ScrollChangedEventArgs args)
        {
            UpdateScrollViewerOffsets(_headerScrollViewer, args);
        }

        /// <summary>
        /// When the second viewer reaches the offset it already has, it raises no further
        /// ScrollChanged, which ends the back-and-forth between the two handlers.
        /// </summary>
        private void UpdateScrollViewerOffsets(ScrollViewer scrollViewer, ScrollChangedEventArgs args)
        {
            // The other column's ScrollViewer is null until its tree has loaded.
            scrollViewer?.ScrollToVerticalOffset(args.VerticalOffset);
        }

        private TreeView GetTreeView(string partName)
        {
            return GetTemplateChild(partName) as TreeView;
        }
    }
}
