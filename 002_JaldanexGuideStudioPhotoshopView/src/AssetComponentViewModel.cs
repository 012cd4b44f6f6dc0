using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Lists the project's assets and remembers the view or template last selected in the
    /// workbench, into which asset commands place what they import.
    /// </summary>
    internal class AssetComponentViewModel : DockablePartViewModelBase, ISelectionConsumer
    {
        /// <summary>
        /// The id of an asset's context menu; its context is the <see cref="AssetViewModel"/>.
        /// </summary>
        public const string AssetMenuId = "studio_asset_contextmenu";

        private readonly AssetRegistry _assetRegistry;
        private IWidget _target;

        public AssetComponentViewModel(WorkbenchPartId componentId, IProjectContext projectContext, AssetRegistry assetRegistry, IMenuFactory menuFactory)
            : base(componentId)
        {
            ProjectContext = projectContext;
            MenuFactory = menuFactory;
            _assetRegistry = assetRegistry;
            Title = Resources.AssetComponent_Title;
            RefreshCommand = new DelegateCommand(Refresh);
            RegisterService<ISelectionConsumer>(this);
            Refresh();
        }

        /// <summary>
        /// The open project, whose assets are listed.
        /// </summary>
        public IProjectContext ProjectContext { get; }

        /// <summary>
        /// Builds the assets' context menus.
        /// </summary>
        public IMenuFactory MenuFactory { get; }

        /// <summary>
        /// The listed assets, ordered by path.
        /// </summary>
        public ObservableCollection<AssetViewModel> Assets { get; } = new ObservableCollection<AssetViewModel>();

        /// <summary>
        /// Lists the assets again.
        /// </summary>
        public ICommand RefreshCommand { get; }

        /// <summary>
        /// The selected view, or the root widget of the selected template; null until one is selected,
        /// and for a template without a root.
        /// </summary>
        public IWidget Target
        {
            get { return _target; }
            private set
            {
                if (SetProperty(ref _target, value))
                {
                    // The menus offer the import only with a target, so they are built anew.
                    foreach (var asset in Assets)
                    {
                        asset.OnMenuChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Lists the assets found in the project's resource folder now.
        /// </summary>
        public void Refresh()
        {
            Assets.Clear();
            foreach (var asset in _assetRegistry.GetAssets(ProjectContext))
            {
                Assets.Add(new AssetViewModel(asset, this));
            }
        }

        /// <summary>
        /// A selection that names no view or template keeps the last target, as other parts
        /// publish such selections in answer to the one that named it.
        /// </summary>
        public void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            var part = selection.FirstOrDefault()?.GetNearest<IModelPart>(p => p is IView || p is IWidgetTemplate);
            if (part != null)
            {
                Target = part is IWidgetTemplate template ? template.Root : (IWidget) part;
            }
        }
    }

    /// <summary>
    /// One asset of the list, with its type's name, tooltip and icon.
    /// </summary>
    internal class AssetViewModel : ViewModel
    {
        public AssetViewModel(IAsset asset, AssetComponentViewModel component)
        {
            Asset = asset;
            Component = component;
        }

        /// <summary>
        /// The asset.
        /// </summary>
        public IAsset Asset { get; }

        /// <summary>
        /// The list that holds the asset.
        /// </summary>
        public AssetComponentViewModel Component { get; }

        /// <summary>
        /// The file name.
        /// </summary>
        public string Name => Path.GetFileName(Asset.Path);

        /// <summary>
        /// The display name of the asset's type.
        /// </summary>
        public string TypeName => Asset.Description.Name;

        /// <summary>
        /// The tooltip of the asset's type.
        /// </summary>
        public string Tooltip => Asset.Description.Tooltip;

        /// <summary>
        /// The icon resource key of the asset's type.
        /// </summary>
        public string Icon => Asset.Description.Icon;

        /// <summary>
        /// The context menu entries that the registered providers give for this asset.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> MenuItems => Component.MenuFactory.CreateMenu(AssetComponentViewModel.AssetMenuId, this).ToList();

        internal void OnMenuChanged()
        {
            OnPropertyChanged(nameof(MenuItems));
        }
    }
}
