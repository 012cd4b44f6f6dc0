/*
 * Tree item that exposes IsHovered, true only while the pointer is over its PART_HeaderBorder
 * template part. Unlike IsMouseOver, which stays true on an item while the pointer is over any of
 * its children, this flag tracks just the item's own row, so styles can highlight a single row.
 * Child containers are also TreeGridViewItem, so nested levels behave the same.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    public class TreeGridViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsHoveredProperty = 
            DependencyProperty.Register(
                nameof(IsHovered), 
                typeof(bool), 
                typeof(TreeGridViewItem),
                new PropertyMetadata(false));

        public bool IsHovered
        {
            get => (bool)GetValue(IsHoveredProperty);
            set => SetValue(IsHoveredProperty, value);
        }

        private UIElement _headerBorder;

        /// <summary>
        /// Handlers on the previous header part are removed before the new one is looked up; a
        /// template without PART_HeaderBorder leaves IsHovered always false.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_headerBorder != null)
            {
                _headerBorder.MouseEnter -= OnMouseEnter;
                _headerBorder.MouseLeave -= OnMouseLeave;
            }

            base.OnApplyTemplate();

            _headerBorder = GetTemplateChild("PART_HeaderBorder") as UIElement;

            if (_headerBorder != null)
            {
                _headerBorder.MouseEnter += OnMouseEnter;
                _headerBorder.MouseLeave += OnMouseLeave;
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            IsHovered = false;
            e.Handled = true;
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            IsHovered = true;
            e.Handled = true;
        }

        /// <summary>
        /// Overridden here as well as in TreeGridView because each TreeViewItem generates its own
        /// child containers, so nested rows would otherwise be plain TreeViewItems.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeGridViewItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeGridViewItem();
        }
    }
}
