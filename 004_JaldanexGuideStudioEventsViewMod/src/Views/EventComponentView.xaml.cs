/*
 * Connects the events panel view to its EventComponentViewModel: the shared Delete, Copy and Paste
 * commands and the two rename commands are forwarded to the view model's commands, and its scroll
 * and focus requests become actions on the event list. Every handler reads the view model from one
 * field that the DataContextChanged handler keeps current, so the bindings made once in the
 * constructor follow each new data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Jaldanex.Guide.Studio.Events.ViewModels;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Events.Views
{
    /// <summary>
    /// The view of the events panel: scrolls to and focuses the selected event when the panel asks,
    /// and maps the shared menu commands onto the panel's commands.
    /// </summary>
    public partial class EventComponentView : UserControl
    {
        private EventComponentViewModel _viewModel;

        /// <summary>
        /// Creates the view.
        /// </summary>
        public EventComponentView()
        {
            InitializeComponent();
            Bind(ApplicationCommands.Delete, vm => vm.DeleteCommand);
            Bind(ApplicationCommands.Copy, vm => vm.CopyCommand);
            Bind(ApplicationCommands.Paste, vm => vm.PasteCommand);
            Bind(StudioCommands.Rename, vm => vm.ActivateRenameCommand);
            Bind(StudioCommands.RenameGlobal, vm => vm.ActivateRenameGlobalCommand);
            DataContextChanged += OnDataContextChanged;
        }

        private void Bind(RoutedCommand routedCommand, Func<EventComponentViewModel, ICommand> command)
        {
            // The lambdas fetch the command from the current view model on each call, and
            // CanExecute is false while no view model is set, so the commands stay disabled until
            // the data context is an EventComponentViewModel.
            CommandBindings.Add(new CommandBinding(routedCommand,
                (s, e) => command(_viewModel).Execute(null),
                (s, e) => e.CanExecute = _viewModel != null && command(_viewModel).CanExecute(null)));
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The previous view model's handlers are removed first; otherwise its requests would
            // keep scrolling and focusing this view after the context changed.
            if (_viewModel != null)
            {
                _viewModel.BringSelectionIntoViewRequested -= OnBringSelectionIntoViewRequested;
                _viewModel.FocusTrigger.FocusRequested -= OnFocusRequested;
            }

            // Any other kind of data context leaves the field null, which disables the bound
            // commands.
            _viewModel = e.NewValue as EventComponentViewModel;
            if (_viewModel != null)
            {
                _viewModel.BringSelectionIntoViewRequested += OnBringSelectionIntoViewRequested;
                _viewModel.FocusTrigger.FocusRequested += OnFocusRequested;
            }
        }

        private void OnBringSelectionIntoViewRequested(object sender, EventArgs e)
        {
            if (_viewModel.SelectedItem != null)
            {
                EventList.ScrollIntoView(_viewModel.SelectedItem);
            }
        }

        private void OnFocusRequested(object sender, EventArgs e)
        {
            // The selected entry's container exists once it is scrolled into view.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                // This runs at Input priority, after pending layout; when no container exists for
                // the selected item, for example with nothing selected, the list itself takes
                // focus.
                if (EventList.ItemContainerGenerator.ContainerFromItem(EventList.SelectedItem) is ListBoxItem item)
                {
                    item.Focus();
                }
                else
                {
                    EventList.Focus();
                }
            }));
        }

        private void OnEditorVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue)
            {
                TextBox editor = (TextBox) sender;
                // Focus is deferred the same way so the editor that has just become visible can
                // take it; SelectAll lets typing replace the whole name.
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    editor.Focus();
                    editor.SelectAll();
                }));
            }
        }
    }
}
