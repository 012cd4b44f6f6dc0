using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Ui.ViewModels
{
    /// <summary>
    /// Builds a menu from the exported <see cref="IMenuItemProvider"/> of the menu id.
    /// </summary>
    [Export(typeof(IMenuFactory))]
    public class MenuFactory : IMenuFactory
    {
        private readonly IEnumerable<IMenuItemProvider> _providers;

        /// <summary>
        /// Creates the factory over all exported providers.
        /// </summary>
        [ImportingConstructor]
        public MenuFactory([ImportMany] IEnumerable<IMenuItemProvider> providers)
        {
            _providers = providers;
        }

        /// <summary>
        /// Returns the items of the provider of <paramref name="menuId"/> for <paramref name="context"/>,
        /// sorted by group, then by order. Throws <see cref="InvalidOperationException"/> if no provider has the id.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> CreateMenu(string menuId, object context)
        {
            var provider = _providers.FirstOrDefault(p => string.Equals(p.MenuId, menuId, StringComparison.Ordinal))
                           ?? throw new InvalidOperationException($"No menu item provider for menu '{menuId}'.");
            return provider.CreateMenuItems(context).OrderBy(item => item.Group).ThenBy(item => item.Order).ToList();
        }
    }
}
