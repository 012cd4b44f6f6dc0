/*
 * Shows the VTA properties for whatever the workbench currently has selected. UpdateSelection
 * receives selections from other sources, and UpdateVtaProperties resolves the first selected part
 * to a widget or template through GetSource. A VtaPropertyViewModel is created for that source and
 * kept while the source stays the same. The component republishes selections through its own
 * SelectionProducer, which it also shares with each property view model. It registers itself as
 * selection consumer and focus service, so RequestFocus can forward to the selected item.
 */
using System.Linq;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class VtaComponentViewModel : DockablePartViewModelBase, ISelectionConsumer, IFocusService
    {
        private readonly IWorkbenchViewModel _workbench;
        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        private readonly INavigationController _navigationController;
        private readonly IDispatcher _dispatcher;
        private readonly SelectionProducer _selectionProducer;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;

        private VtaPropertyViewModel _vtaProperties;

        public VtaPropertyViewModel VtaProperties
        {
            get { return _vtaProperties; }
            private set
            {
                // The old value is captured first so it can be disposed once it has been replaced.
                // Nothing is disposed when SetProperty reports no change, and ShowFallbackMessage
                // is raised as well because it is derived from this property.
                var oldVtaProperties = _vtaProperties;
                if (SetProperty(ref _vtaProperties, value))
                {
                    oldVtaProperties?.Dispose();
                    OnPropertyChanged(nameof(ShowFallbackMessage));
                }
            }
        }   

        /// <summary>
        /// True whenever no editable source has been resolved.
        /// </summary>
        public bool ShowFallbackMessage => VtaProperties == null;

        public VtaComponentViewModel(
            WorkbenchPartId componentId,
            IWorkbenchViewModel workbench,
            IVtaListViewModelFactory vtaListViewModelFactory,
            INavigationController navigationController,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            IDispatcher dispatcher)
            : base(
                componentId)
        {
            _workbench = workbench;
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _dispatcher = dispatcher;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            // The producer is tagged with the VTA component source, and UpdateSelection uses that
            // tag to skip selections this component publishes itself.
            _selectionProducer = new SelectionProducer(DefaultSelectionSources.VtaComponent);

            Title = Resources.VtaComponent_Title;

            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<ISelectionConsumer>(this);
            RegisterService<IFocusService>(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the property through the setter disposes the current property view
                // model.
                VtaProperties = null;
            }

            base.Dispose(disposing);
        }

        public void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            // Ignoring its own source keeps the component from reacting to the selections it
            // publishes.
            if (source == DefaultSelectionSources.VtaComponent)
            {
                return;
            }

            // The properties are refreshed first, because the checks below depend on the new
            // value.
            UpdateVtaProperties(selection);

            // No VTA editable
            if (VtaProperties == null)
            {
                // With no editable source, the published selection is cleared.
                _selectionProducer.Selection = ModelSelection.Empty;
                return;
            }

            // When the first selected part lies inside an animation, that animation is selected in
            // the property view.
            var lastSelectedPart = selection.FirstOrDefault();
            var selectedAnimation = lastSelectedPart?.GetNearest<IViewTransitionAnimation>();
            if (selectedAnimation != null)
            {
                VtaProperties.SelectAnimation(selectedAnimation);
            }

            // The incoming selection is passed on only when no VTA item is selected; otherwise the
            // published selection is left unchanged here.
            if (VtaProperties.SelectedItem == null)
            {
                _selectionProducer.Selection = selection;
            }
        }

        private void UpdateVtaProperties(ModelSelection selection)
        {
            var lastSelectedPart = selection.FirstOrDefault();
            if (lastSelectedPart == null)
            {
                VtaProperties = null;
                return;
            }

            var source = GetSource(lastSelectedPart);
            if (source == null)
            {
                VtaProperties = null;
                return;
            }

            // Equals treats a missing property view model as a different source, so the first
            // selection creates one. A later selection that resolves to the same widget or
            // template keeps the existing instance.
            if (!Equals(source, VtaProperties?.Source))
            {
                VtaProperties = CreateVtaPropertyViewModel(source);
            }
        }

        /// <summary>
        /// Builds a property view model for the source that shares this component's selection
        /// producer and services and has this component set as its parent.
        /// </summary>
        private VtaPropertyViewModel CreateVtaPropertyViewModel(WidgetOrTemplate source)
        {
            return new VtaPropertyViewModel(
                _workbench.ProjectContext,
                source,
                _selectionProducer,
                _vtaListViewModelFactory,
                _navigationController,
                _modelElementService,
                _copyPasteService,
                _dispatcher)
            {
                Parent = this
            };
        }

        /// <summary>
        /// The lookups run in priority order. An enclosing haptic dialog state yields its dialog
        /// widget first, then a view template whose root is a visual widget, then a VTA
        /// configuration's own source. A template with a non-visual root falls through to the VTA
        /// lookup, and a null result means nothing is editable.
        /// </summary>
        private WidgetOrTemplate GetSource(IModelPart selectedPart)
        {
            // special handling for Haptic, its widget can be in the tree
            var haptic = selectedPart.GetNearest<IDialogState<Haptic>>();
            if (haptic != null)
            {
                return WidgetOrTemplate.FromWidget(haptic.Dialog);
            }

            var template = selectedPart.GetNearest<IViewTemplate>();
            if (template != null
                && template.Root.IsVisualWidget())
            {
                return WidgetOrTemplate.FromTemplate(template);
            }

            var vta = selectedPart.GetNearest<IViewTransitionAnimationConfiguration>();
            if (vta != null)
            {
                return vta.ConvertSourceToWidgetOrTemplate();
            }

            return null;
        }

        public void RequestFocus()
        {
            // Does nothing when there is no property view model or no selected item.
            VtaProperties?.SelectedItem?.FocusTrigger.RequestFocus();
        }
    }
}
