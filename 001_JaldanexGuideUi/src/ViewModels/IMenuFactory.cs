using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.ViewModels
{
    /// <summary>
    /// Defines a factory service for menus based on <see cref="IMenuItemViewModel"/>s.
    /// </summary>
    public interface IMenuFactory
    {
        /// <summary>
        /// Creates menu view models (<see cref="IMenuItemViewModel"/> depending on the menu id and the context.
        /// </summary>
        /// <param name="menuId">The id of a menu provider that is registered in the IoC container.</param>
        /// <param name="context">The context passed to the menu provider.</param>
        /// <exception cref="System.InvalidOperationException">If the id does not match a menu provider.</exception>
        /// <returns>Enumerable of <see cref="IMenuItemViewModel"/>s.</returns>
        IEnumerable<IMenuItemViewModel> CreateMenu(string menuId, object context);
    }
}
