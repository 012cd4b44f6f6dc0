// Stand-in for the Studio's scene, state machine and data pool editors, where views, haptic dialogs,
// templates, widgets, states and data items are picked: a plain list of the project's named elements by
// path; picking one publishes it as the workbench selection. Nothing is drawn or edited.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Opens the element list; a jump to a part of the project that neither the events panel nor the
    /// animation editor shows comes here.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProjectElementsFactory : DockablePartFactoryBase
    {
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Creates the factory; the list is rebuilt on <paramref name="dispatcher"/>.
        /// </summary>
        [ImportingConstructor]
        public ProjectElementsFactory(IDispatcher dispatcher)
            : base("studio_project_elements")
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// The title of the menu entry and of the parts.
        /// </summary>
        public const string PartTitle = "Project";

        /// <inheritdoc />
        public override string Title => PartTitle;

        /// <inheritdoc />
        public override bool CanShow(IModelPart part)
        {
            return part?.GetNearest<IModule>() != null && part.GetNearest<IEvent>() == null
                   && part.GetNearest<IViewTransitionAnimation>() == null;
        }

        /// <inheritdoc />
        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            return new ProjectElementsViewModel(contentId, workbench.ProjectContext, _dispatcher);
        }
    }

    /// <summary>
    /// The named elements below the module, each by its path; the picked one is published as the selection.
    /// </summary>
    public class ProjectElementsViewModel : DockablePartViewModelBase, ISelectionConsumer
    {
        private static readonly SelectionSource Source = new SelectionSource("ProjectElements");

        private readonly IProjectContext _projectContext;
        private readonly IDispatcher _dispatcher;
        private readonly SelectionProducer _selectionProducer = new SelectionProducer(Source);
        private ProjectElementViewModel _selectedElement;

        /// <summary>
        /// Creates the list of the project's elements.
        /// </summary>
        public ProjectElementsViewModel(WorkbenchPartId partId, IProjectContext projectContext, IDispatcher dispatcher)
            : base(partId)
        {
            _projectContext = projectContext;
            _dispatcher = dispatcher;
            Title = ProjectElementsFactory.PartTitle;
            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<ISelectionConsumer>(this);
            _projectContext.DatabaseView.CheckedOutVersionChanged += OnVersionChanged;
            Refresh();
        }

        /// <summary>
        /// The listed elements, in model order.
        /// </summary>
        public ObservableCollection<ProjectElementViewModel> Elements { get; } = new ObservableCollection<ProjectElementViewModel>();

        /// <summary>
        /// The picked element; picking one publishes it.
        /// </summary>
        public ProjectElementViewModel SelectedElement
        {
            get { return _selectedElement; }
            set
            {
                if (SetProperty(ref _selectedElement, value) && value != null)
                {
                    _selectionProducer.Selection = ModelSelection.FromParts(value.Element);
                }
            }
        }

        /// <summary>
        /// Selects the nearest listed element of the selected part: the part itself or an element that holds it.
        /// </summary>
        public void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            var path = selection.FirstOrDefault()?.GetPath().ToList();
            var element = path == null ? null : Elements.LastOrDefault(e => path.Contains(e.Element));
            if (element != null)
            {
                SelectedElement = element;
            }
        }

        /// <summary>
        /// Stops following the project's versions.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _projectContext.DatabaseView.CheckedOutVersionChanged -= OnVersionChanged;
            }

            base.Dispose(disposing);
        }

        private void OnVersionChanged(object sender, EventArgs e)
        {
            _dispatcher.InvokeAsync(Refresh);
        }

        /// <summary>
        /// Lists the elements anew; the picked element stays picked without being published again.
        /// </summary>
        private void Refresh()
        {
            var selected = _selectedElement?.Element;
            Elements.Clear();
            foreach (var element in ((ModelElement)_projectContext.Project.Model).SelfAndDescendants().Skip(1)
                         .Where(e => !string.IsNullOrEmpty(e.Name)))
            {
                Elements.Add(new ProjectElementViewModel(element, element.ToFullName(_projectContext)));
            }

            _selectedElement = Elements.FirstOrDefault(e => e.Element == selected);
            OnPropertyChanged(nameof(SelectedElement));
        }
    }

    /// <summary>
    /// One listed element and its path.
    /// </summary>
    public class ProjectElementViewModel
    {
        /// <summary>
        /// Creates the entry of <paramref name="element"/>.
        /// </summary>
        public ProjectElementViewModel(IModelPart element, string path)
        {
            Element = element;
            Path = path;
        }

        /// <summary>
        /// The element.
        /// </summary>
        public IModelPart Element { get; }

        /// <summary>
        /// The element's path, as the breadcrumbs give it.
        /// </summary>
        public string Path { get; }
    }
}
