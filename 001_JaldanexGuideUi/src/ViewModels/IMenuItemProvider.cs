using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.ViewModels
{   
    /// <summary>
    /// Defines a provider for menu items.
    /// </summary>
    public interface IMenuItemProvider
    {
        /// <summary>
        /// The unique id of a menu.
        /// </summary>
        string MenuId { get; }

        /// <summary>
        /// Enumerates all menus of this provider.
        /// </summary>
        /// <param name="context">A context that is passed from the menu factory.</param>
        /// <returns>Enumerable of menu view models.</returns>
        IEnumerable<IMenuItemViewModel> CreateMenuItems(object context);
    }
}
