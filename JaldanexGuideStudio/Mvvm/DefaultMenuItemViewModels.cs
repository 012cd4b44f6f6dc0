using System;
using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Ui.ViewModels;
using UiResources = Jaldanex.Guide.Properties.Resources;

namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// The menu entries that every part's context menu shares. Each runs a routed command, which the view of
    /// the part the menu opened in maps onto the part's own command.
    /// </summary>
    public static class DefaultMenuItemViewModels
    {
        private static readonly MenuGroup EditGroup = new MenuGroup("edit", 10);
        private static readonly MenuGroup SearchGroup = new MenuGroup("search", 20);

        // The commands are read only when a view shows the entry, so building a menu loads no WPF type.

        /// <summary>
        /// Deletes the element (ApplicationCommands.Delete).
        /// </summary>
        public static IMenuItemViewModel Delete { get; } =
            new DefaultMenuItemViewModel(UiResources.Action_Delete, () => ApplicationCommands.Delete, EditGroup, 3);

        /// <summary>
        /// Copies the element (ApplicationCommands.Copy).
        /// </summary>
        public static IMenuItemViewModel Copy { get; } =
            new DefaultMenuItemViewModel(UiResources.Action_Copy, () => ApplicationCommands.Copy, EditGroup, 1);

        /// <summary>
        /// Pastes beside the element (ApplicationCommands.Paste).
        /// </summary>
        public static IMenuItemViewModel Paste { get; } =
            new DefaultMenuItemViewModel(UiResources.Action_Paste, () => ApplicationCommands.Paste, EditGroup, 2);

        /// <summary>
        /// Searches the element's references (<see cref="StudioCommands.ReferenceSearch"/>).
        /// </summary>
        public static IMenuItemViewModel ReferenceSearch { get; } =
            new DefaultMenuItemViewModel(Resources.Action_ReferenceSearch, () => StudioCommands.ReferenceSearch, SearchGroup, 1);

        /// <summary>
        /// Renames the element (<see cref="StudioCommands.Rename"/>).
        /// </summary>
        public static IMenuItemViewModel Rename { get; } =
            new DefaultMenuItemViewModel(Resources.Action_Rename, () => StudioCommands.Rename, EditGroup, 4);

        /// <summary>
        /// Renames the element everywhere (<see cref="StudioCommands.RenameGlobal"/>).
        /// </summary>
        public static IMenuItemViewModel RenameGlobal { get; } =
            new DefaultMenuItemViewModel(Resources.Action_RenameGlobal, () => StudioCommands.RenameGlobal, EditGroup, 5);

        /// <summary>
        /// A shared entry: fixed header, group and order, and a command fetched when first read.
        /// </summary>
        private sealed class DefaultMenuItemViewModel : IMenuItemViewModel
        {
            private readonly Lazy<ICommand> _command;

            public DefaultMenuItemViewModel(string header, Func<ICommand> command, MenuGroup group, int order)
            {
                Header = header;
                _command = new Lazy<ICommand>(command);
                Group = group;
                Order = order;
            }

            public ICommand Command => _command.Value;

            public object CommandParameter => null;

            public object Header { get; }

            public object Icon => null;

            public bool IsCheckable => false;

            public bool IsChecked { get; set; }

            public bool IsVisible => true;

            public bool RecognizesAccessKey { get; set; }

            public IEnumerable<IMenuItemViewModel> Items => null;

            public MenuGroup Group { get; }

            public int Order { get; }

            public void Dispose()
            {
                // The entry is shared by every menu, so a menu's disposal leaves it as it is.
            }
        }
    }
}
