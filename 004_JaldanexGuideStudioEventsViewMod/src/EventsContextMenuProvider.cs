using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Supplies the context menu of an event row; the entries act on the panel holding the row.
    /// </summary>
    [Export(typeof(IMenuItemProvider))]
    internal class EventsContextMenuProvider : IMenuItemProvider
    {
        /// <summary>
        /// The id the rows open their menu with.
        /// </summary>
        public string MenuId
        {
            get { return "events-contextmenu"; }
        }

        /// <summary>
        /// Gives the entries for a row (<paramref name="context"/>).
        /// </summary>
        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            yield return DefaultMenuItemViewModels.Delete;
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
        }
    }
}
