using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// The Studio's routed commands of the shared menu entries; a part's view binds them to its own commands,
    /// the main window handles <see cref="ReferenceSearch"/>.
    /// </summary>
    public static class StudioCommands
    {
        /// <summary>
        /// Renames the element in front (F2).
        /// </summary>
        public static readonly RoutedUICommand Rename = new RoutedUICommand(Resources.Action_Rename, nameof(Rename),
            typeof(StudioCommands), new InputGestureCollection { new KeyGesture(Key.F2) });

        /// <summary>
        /// Renames the element in front and where scripts refer to it (Ctrl+Shift+F2).
        /// </summary>
        public static readonly RoutedUICommand RenameGlobal = new RoutedUICommand(Resources.Action_RenameGlobal,
            nameof(RenameGlobal), typeof(StudioCommands),
            new InputGestureCollection { new KeyGesture(Key.F2, ModifierKeys.Control | ModifierKeys.Shift) });

        /// <summary>
        /// Searches the references of the selected element (Shift+F12).
        /// </summary>
        public static readonly RoutedUICommand ReferenceSearch = new RoutedUICommand(Resources.Action_ReferenceSearch,
            nameof(ReferenceSearch), typeof(StudioCommands),
            new InputGestureCollection { new KeyGesture(Key.F12, ModifierKeys.Shift) });
    }
}
