using System;
using System.Collections.Generic;
using System.Windows.Input;

using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Ui.Virtualization;

namespace Jaldanex.Guide.Ui.ViewModels
{
    /// <summary>
    /// Defines an interface of menu items in a menu.
    /// </summary>
    /// <remarks>
    /// Menu items can be added to be shown within a list of menu items of the application.
    /// </remarks>
    public interface IMenuItemViewModel : IDisposable
    {
        /// <summary>
        /// Gets the command of the menu item.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Gets the command parameter of the menu item.
        /// </summary>
        object CommandParameter { get; }

        /// <summary>
        /// Gets the header of the menu item.
        /// </summary>
        object Header { get; }

        /// <summary>
        /// Gets the icon of the menu item.
        /// </summary>
        object Icon { get; }

        /// <summary>
        /// Gets the the property which indicates whether the item can be checked.
        /// </summary>
        bool IsCheckable { get; }

        /// <summary>
        /// Gets/sets the checked state.
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// Gets the visibility state.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// A property that determines whether the menu items is searched for an access key (mnemonic).
        /// </summary>
        bool RecognizesAccessKey { get; set; }

        /// <summary>
        /// Gets/sets a collection of child menu items.
        /// </summary>
        IEnumerable<IMenuItemViewModel> Items { get; }

        /// <summary>
        /// Gets a group identifier of the menu item which is used for ordering.
        /// </summary>
        MenuGroup Group { get; }

        /// <summary>
        /// Gets the order of the item within the its group which is used for ordering.
        /// </summary>
        int Order { get; }
    }
}
