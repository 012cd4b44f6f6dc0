using System.Windows;
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Tools
{
    /// <summary>
    /// Searches of the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of type <typeparamref name="T"/>, or null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var current = element == null ? null : VisualTreeHelper.GetParent(element);
            while (current != null && !(current is T))
            {
                current = VisualTreeHelper.GetParent(current);
            }

            return (T)current;
        }

        /// <summary>
        /// The first visual descendant of type <typeparamref name="T"/> (with the name <paramref name="name"/>
        /// when given), searched depth first, or null; a null element gives null.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject element, string name = null) where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found && (name == null || (child as FrameworkElement)?.Name == name))
                {
                    return found;
                }

                var descendant = child.FindVisualChild<T>(name);
                if (descendant != null)
                {
                    return descendant;
                }
            }

            return null;
        }
    }
}
