/*
 * Supplies the context menu of a .psd asset in the asset list, with one entry that imports the
 * file and adds the resulting widget to the current target and one that only generates the layer
 * images. Items are yielded lazily on each call, so every rebuild of the asset's menu, such as
 * after a target change, gets fresh commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Gives a .psd asset's context menu its two entries: import into the selected view or
    /// template, and generate the layer images only.
    /// </summary>
    [Export(typeof(IMenuItemProvider))]
    internal class PsdAssetMenuProvider : IMenuItemProvider
    {
        private readonly IPsdImportController _importController;

        [ImportingConstructor]
        public PsdAssetMenuProvider(IPsdImportController importController)
        {
            _importController = importController;
        }

        public string MenuId
        {
            get { return AssetComponentViewModel.AssetMenuId; }
        }

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // The cast relies on the menu id, because the asset list passes its AssetViewModel as
            // the context.
            var asset = (AssetViewModel) context;
            // Any other file gets no entries from this provider; the case-insensitive check lets
            // "A.PSD" match too.
            if (!asset.Asset.Path.EndsWith(".psd", StringComparison.OrdinalIgnoreCase))
            {
                yield break;
            }

            // The can-execute check reads Target when it is queried, and the list rebuilds its
            // menus whenever Target changes.
            yield return new MenuItemViewModel
            {
                Command = new DelegateCommand(() => Import(asset).FireAndForget(), () => asset.Component.Target != null),
                Header = Resources.AssetMenu_Import,
                Order = 0
            };
            yield return new MenuItemViewModel
            {
                Command = new DelegateCommand(() => _importController.GenerateImages(asset.Component.ProjectContext, asset.Asset)),
                Header = Resources.AssetMenu_GenerateImages,
                Order = 1
            };
        }

        /// <summary>
        /// Places the imported tree at the target's origin; a failed import has already queued
        /// its dialog and adds nothing.
        /// </summary>
        internal Task Import(AssetViewModel asset)
        {
            // Target is read before the import, so the widget goes into the target that was
            // current when the command ran.
            var target = asset.Component.Target;
            var projectContext = asset.Component.ProjectContext;
            var widget = _importController.Import(projectContext, asset.Asset, 0, 0);
            if (widget == null)
            {
                return Task.CompletedTask;
            }
            return projectContext.Execute(session => target.Widgets.Add(widget));
        }
    }
}
