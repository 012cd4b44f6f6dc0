/*
 * Builds, through MEF, the animation list view models and their item view models, and hands each
 * of them the services imported here. Each list creator sets Parent and passes this factory in, so
 * the list can later create its own item view models. It then calls Init, which finds the
 * configuration for the list's Source and fills the list only when such a configuration exists.
 * Without one, the list stays empty until its own handler sees a matching configuration added. The
 * item creators pass on a reorder callback with the same shape as the list's ChangeOrder.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Registered under the interface, so MEF imports of IVtaListViewModelFactory resolve to this
    /// class.
    /// </summary>
    [Export(typeof(IVtaListViewModelFactory))]
    internal class VtaListViewModelFactory : IVtaListViewModelFactory
    {
        /// <summary>
        /// Imported services shared by every view model this factory creates; each view model gets
        /// only the ones its constructor needs.
        /// </summary>
        private readonly IVtaService _vtaService;
        private readonly IDispatcher _dispatcher;
        private readonly IMenuFactory _menuFactory;
        private readonly IChangeAnimationOverlayController _changeAnimationOverlayController;
        private readonly IRenameController _renameController;
        private readonly IValueEditorProvider _valueEditorProvider;
        private readonly IModelElementService _modelElementService;
        private readonly INavigationController _navigationController;

        /// <summary>
        /// The composition container supplies every argument of this constructor.
        /// </summary>
        [ImportingConstructor]
        public VtaListViewModelFactory(IVtaService vtaService, IDispatcher dispatcher, IWindowManager windowManager,
            IMenuFactory menuFactory, IChangeAnimationOverlayController changeAnimationOverlayController,
            IRenameController renameController, IValueEditorProvider valueEditorProvider,
            IModelElementService modelElementService, INavigationController navigationController)
        {
            _vtaService = vtaService;
            _dispatcher = dispatcher;
            _menuFactory = menuFactory;
            _changeAnimationOverlayController = changeAnimationOverlayController;
            _renameController = renameController;
            _valueEditorProvider = valueEditorProvider;
            _modelElementService = modelElementService;
            _navigationController = navigationController;
        }

        public IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(WidgetOrTemplate source,
            CreateVtaListViewModel factory, IViewModel parent)
        {
            // Unlike the list creators, this creator runs no Init. It stores the creation delegate
            // for the hierarchy view model to use.
            return new VtaListHierarchyViewModel(source, factory) { Parent = parent };
        }

        private void Init(IVtaListViewModel viewModel)
        {
            // Looks up the project's configuration for this list's Source; a null result means the
            // widget or template has no animations configured yet.
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration =
                viewModel.ProjectContext.Project.Model.ViewTransitionAnimationConfigurations
                    .FindConfiguration(viewModel.Source);
            if (viewTransitionAnimationConfiguration != null)
            {
                // Fills the list; Collection stays null when this is skipped.
                viewModel.Init(viewTransitionAnimationConfiguration);
            }
        }

        public IVtaListViewModel CreateEntryAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent)
        {
            // The object initializer assigns Parent before Init runs, so the collection is built
            // with the parent already in place.
            var viewModel = new EntryAnimationListViewModel(source, projectContext, selectionProvider,
                this, _vtaService, _navigationController, _dispatcher) { Parent = parent };
            Init(viewModel);
            return viewModel;
        }

        public IVtaListViewModel CreateExitAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent)
        {
            var viewModel = new ExitAnimationListViewModel(source, projectContext, selectionProvider,
                this, _vtaService, _navigationController, _dispatcher) { Parent = parent };
            Init(viewModel);
            return viewModel;
        }

        public IVtaListViewModel CreateChangeAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent)
        {
            var viewModel = new ChangeAnimationListViewModel(source, projectContext, selectionProvider,
                this, _vtaService, _changeAnimationOverlayController, _navigationController, _dispatcher) { Parent = parent };
            Init(viewModel);
            return viewModel;
        }

        public IVtaListViewModel CreatePopupOnAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent)
        {
            var viewModel = new PopupOnAnimationListViewModel(source, projectContext, selectionProvider,
                this, _vtaService, _navigationController, _dispatcher) { Parent = parent };
            Init(viewModel);
            return viewModel;
        }

        public IVtaListViewModel CreatePopupOffAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent)
        {
            var viewModel = new PopupOffAnimationListViewModel(source, projectContext, selectionProvider,
                this, _vtaService, _navigationController, _dispatcher) { Parent = parent };
            Init(viewModel);
            return viewModel;
        }

        /// <summary>
        /// The callback takes an animation and a new position, matching the list base's
        /// ChangeOrder, so a list can hand in its own reorder method.
        /// </summary>
        public IEntryAnimationViewModel CreateEntryAnimationViewModel(IEntryAnimation entryAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent)
        {
            return new EntryAnimationViewModel(entryAnimation, projectContext, changeOrderAction, _menuFactory,
                _renameController, _valueEditorProvider, _modelElementService, _dispatcher) { Parent = parent };
        }

        public IExitAnimationViewModel CreateExitAnimationViewModel(IExitAnimation exitAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent)
        {
            return new ExitAnimationViewModel(exitAnimation, projectContext, changeOrderAction, _menuFactory,
                _renameController, _valueEditorProvider, _modelElementService, _dispatcher) { Parent = parent };
        }

        /// <summary>
        /// Change-animation items are the only items here that also receive the Source widget or
        /// template and the overlay controller.
        /// </summary>
        public IChangeAnimationViewModel CreateChangeAnimationViewModel(IChangeAnimation changeAnimation,
            WidgetOrTemplate source, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            return new ChangeAnimationViewModel(changeAnimation, source, projectContext, changeOrderAction,
                _changeAnimationOverlayController, _menuFactory, _renameController, _valueEditorProvider,
                _modelElementService, _dispatcher) { Parent = parent };
        }

        public IPopupOnAnimationViewModel CreatePopupOnAnimationViewModel(IPopupOnAnimation popupOnAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent)
        {
            return new PopupOnAnimationViewModel(popupOnAnimation, projectContext, changeOrderAction, _menuFactory,
                _renameController, _valueEditorProvider, _modelElementService, _dispatcher) { Parent = parent };
        }

        public IPopupOffAnimationViewModel CreatePopupOffAnimationViewModel(IPopupOffAnimation popupOffAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent)
        {
            // Same wiring as the other item creators: model, project context, reorder callback,
            // menus, rename, value editors, element service and dispatcher.
            return new PopupOffAnimationViewModel(popupOffAnimation, projectContext, changeOrderAction, _menuFactory,
                _renameController, _valueEditorProvider, _modelElementService, _dispatcher) { Parent = parent };
        }
    }
}
