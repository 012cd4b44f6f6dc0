/*
 * Exports a MEF factory for the asset list part under the id "studio_asset_component". Each part
 * it creates is an AssetComponentViewModel tied to the workbench's open project.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Opens the asset list; NonShared gives every part factory its own instance from MEF.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class AssetComponentFactory : DockablePartFactoryBase
    {
        private readonly AssetRegistry _assetRegistry;
        private readonly IMenuFactory _menuFactory;

        public override string Title
        {
            get { return Resources.AssetComponent_Title; }
        }

        /// <summary>
        /// MEF supplies the asset registry and the menu factory, and the base class receives the
        /// part id.
        /// </summary>
        [ImportingConstructor]
        public AssetComponentFactory(AssetRegistry assetRegistry, IMenuFactory menuFactory)
            : base("studio_asset_component")
        {
            _assetRegistry = assetRegistry;
            _menuFactory = menuFactory;
        }

        /// <summary>
        /// Every call builds a new view model, and its constructor lists the project's assets at
        /// once.
        /// </summary>
        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            return new AssetComponentViewModel(contentId, workbench.ProjectContext, _assetRegistry, _menuFactory);
        }
    }
}
