using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls
{
    /// <summary>
    /// A window whose style draws its own caption; the caption's close button sends
    /// <see cref="SystemCommands.CloseWindowCommand"/>.
    /// </summary>
    public class BorderlessWindow : Window
    {
        /// <summary>
        /// Creates the window centred on its owner and lets it close on <see cref="SystemCommands.CloseWindowCommand"/>.
        /// </summary>
        public BorderlessWindow()
        {
            // Not a dependency property, so no style can set it.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, e) => SystemCommands.CloseWindow(this)));
        }
    }
}
