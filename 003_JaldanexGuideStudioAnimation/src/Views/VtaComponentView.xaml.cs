using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jaldanex.Guide.Studio.Animation.ViewModel;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.Views
{
    /// <summary>
    /// The view of the VTA panel: maps the shared menu commands and their keys onto the commands of
    /// the shown source and carries a list's selection into the panel's one selection.
    /// </summary>
    public partial class VtaComponentView : UserControl
    {
        /// <summary>
        /// Creates the view.
        /// </summary>
        public VtaComponentView()
        {
            InitializeComponent();
            Bind(ApplicationCommands.Delete, vm => vm.DeleteCommand);
            Bind(ApplicationCommands.Copy, vm => vm.CopyCommand);
            Bind(ApplicationCommands.Paste, vm => vm.PasteCommand);
            Bind(StudioCommands.Rename, vm => vm.ActivateRenameCommand);
            Bind(StudioCommands.RenameGlobal, vm => vm.ActivateRenameGlobalCommand);
        }

        private VtaPropertyViewModel Properties => (DataContext as VtaComponentViewModel)?.VtaProperties;

        private void Bind(RoutedCommand routedCommand, Func<VtaPropertyViewModel, ICommand> command)
        {
            CommandBindings.Add(new CommandBinding(routedCommand,
                (s, e) => command(Properties).Execute(null),
                (s, e) => e.CanExecute = Properties != null && command(Properties).CanExecute(null)));
        }

        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A list losing its selection to another list leaves the panel's selection as it is.
            if (e.AddedItems.Count > 0 && Properties != null)
            {
                Properties.SelectedItem = (IViewTransitionAnimationViewModel)e.AddedItems[0];
            }
        }

        private void OnEditorVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is true)
            {
                var editor = (TextBox)sender;
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    editor.Focus();
                    editor.SelectAll();
                }));
            }
        }
    }
}
