using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.App.Views
{
    /// <summary>
    /// The main window; its data context is the <see cref="MainWindowViewModel"/>.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Creates the window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        private ICommand ReferenceSearchCommand => ((MainWindowViewModel)DataContext).ReferenceSearchCommand;

        private void OnReferenceSearchExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ReferenceSearchCommand.Execute(null);
        }

        private void OnReferenceSearchCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is MainWindowViewModel && ReferenceSearchCommand.CanExecute(null);
        }
    }
}
