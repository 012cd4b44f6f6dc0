/*
 * Event handlers of the search resource dictionary take the overlay view model from the sender's
 * DataContext. They pass tree selections, list selections and jumps (a mouse click or Enter) to
 * the overlay's commands. Each command runs only when it exists and CanExecute accepts the item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search.Views
{
    /// <summary>
    /// The views of the search part; hands the overlay's selections and jumps to its commands.
    /// </summary>
    public partial class SearchViews : ResourceDictionary
    {
        /// <summary>
        /// Creates the dictionary.
        /// </summary>
        public SearchViews()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives null when the DataContext is not the overlay, and the handlers then do nothing.
        /// </summary>
        private static SearchOverlayViewModel GetOverlay(object sender)
        {
            return ((FrameworkElement)sender).DataContext as SearchOverlayViewModel;
        }

        /// <summary>
        /// A missing command, or one whose CanExecute refuses the parameter, is quietly skipped.
        /// </summary>
        private static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        private void OnResultSelected(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var overlay = GetOverlay(sender);
            // A selection made by the command itself comes back here; it is not run twice.
            if (overlay != null && e.NewValue != null && e.NewValue != overlay.SelectedResult)
            {
                Run(overlay.SelectResultCommand, e.NewValue);
            }
        }

        private void OnReferenceSelected(object sender, SelectionChangedEventArgs e)
        {
            var overlay = GetOverlay(sender);
            if (overlay != null)
            {
                // The selected item may be null after the list is cleared; the command's
                // CanExecute decides what happens then.
                Run(overlay.SelectReferenceCommand, ((ListBox)sender).SelectedItem);
            }
        }

        private void OnJump(object sender, MouseButtonEventArgs e)
        {
            Jump(sender);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Jump(sender);
                // Marking the key as handled keeps Enter from bubbling up to parent controls.
                e.Handled = true;
            }
        }

        private static void Jump(object sender)
        {
            // The sender must be a TreeView or a ListBox; any other type makes the cast throw.
            var selectedItem = sender is TreeView tree ? tree.SelectedItem : ((ListBox)sender).SelectedItem;
            Run(GetOverlay(sender)?.JumpToElementCommand, selectedItem);
        }
    }
}
