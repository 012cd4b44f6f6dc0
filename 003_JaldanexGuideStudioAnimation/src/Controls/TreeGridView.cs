/*
 * TreeView that wraps every generated item in a TreeGridViewItem, so hover tracking is present
 * from the top level down.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    public class TreeGridView : TreeView
    {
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
