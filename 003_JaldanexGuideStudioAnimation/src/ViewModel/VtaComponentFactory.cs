/*
 * Creates the dockable VTA component part for the workbench. MEF exports it as an
 * IDockablePartFactory, and the NonShared policy gives each import its own instance. The importing
 * constructor receives the services and passes a fixed part identifier to the base. CreatePartImpl
 * then hands the services, the workbench and the content id to a new VtaComponentViewModel.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class VtaComponentFactory : DockablePartFactoryBase
    {
        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        private readonly INavigationController _navigationController;
        private readonly IDispatcher _dispatcher;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;

        /// <summary>
        /// The factory title comes from the menu entry resource, not from the title resource the
        /// component view model uses.
        /// </summary>
        public override string Title
        {
            get { return Resources.VtaComponent_MenuEntry; }
        }

        [ImportingConstructor]
        public VtaComponentFactory(
            IVtaListViewModelFactory vtaListViewModelFactory,
            INavigationController navigationController,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            IDispatcher dispatcher)
            : base("studio_vta_component")
        {
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _dispatcher = dispatcher;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
        }

        /// <summary>
        /// Each call builds a new view model, and the factory keeps no reference to it.
        /// </summary>
        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            return new VtaComponentViewModel(
                contentId,
                workbench,
                _vtaListViewModelFactory,
                _navigationController,
                _modelElementService,
                _copyPasteService,
                _dispatcher);
        }
    }
}
