/*
 * Supplies the items of the VTA context menu: six default items, followed by commands to add and
 * delete a condition. The two condition items share the condition group, have orders 2 and 3, and
 * are bound to the commands of the animation view model passed as context.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    [Export(typeof(IMenuItemProvider))]
    internal class VtaContextMenuProvider : IMenuItemProvider
    {
        public string MenuId
        {
            get { return VtaMenus.VTA_CONTEXT_MENU; }
        }

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // The direct cast throws for any other context type, and since the method is an
            // iterator, that happens only once enumeration starts.
            var viewModel = (IViewTransitionAnimationViewModel) context;

            yield return DefaultMenuItemViewModels.Delete;
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return new MenuItemViewModel
            {
                Command = viewModel.AddCondition,
                Header = Resources.VtaContextMenu_AddCondition,
                Order = 2,
                Group = VtaMenus.ConditionGroup
            };

            yield return new MenuItemViewModel
            {
                Command = viewModel.DeleteCondition,
                Header = Resources.VtaContextMenu_DeleteCondition,
                Order = 3,
                Group = VtaMenus.ConditionGroup
            };
        }
    }
}
