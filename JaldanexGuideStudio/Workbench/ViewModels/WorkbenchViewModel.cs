using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    /// <summary>
    /// The workbench of the main window: opens parts through their factories, keeps the active part and hands
    /// the selection one part publishes to the other parts.
    /// </summary>
    public class WorkbenchViewModel : WindowViewModel, IMainWindowViewModel, IWorkbenchViewModel
    {
        private readonly Dictionary<string, int> _partCounts = new Dictionary<string, int>();
        private readonly Lazy<ISearchLauncher> _searchLauncher;
        private DockablePartViewModelBase _activePart;
        private SelectionSource _selectionSource = DefaultSelectionSources.Navigation;
        private bool _isPublishing;

        /// <summary>
        /// Creates the workbench of <paramref name="projectContext"/> with the parts of <paramref name="partFactories"/>;
        /// <paramref name="searchLauncher"/> (may be null) runs the searches of the search box and the menus.
        /// </summary>
        public WorkbenchViewModel(IProjectContext projectContext, IEnumerable<IDockablePartFactory> partFactories,
            Lazy<ISearchLauncher> searchLauncher)
        {
            ProjectContext = projectContext;
            PartFactories = partFactories.OrderBy(f => f.Title, StringComparer.CurrentCulture).ToList();
            _searchLauncher = searchLauncher;
            Parts = new ObservableCollection<DockablePartViewModelBase>();
            OpenPartCommand = new DelegateCommand<string>(id => OpenPart(id));
            ClosePartCommand = new DelegateCommand<DockablePartViewModelBase>(ClosePart);
            ReferenceSearchCommand = new DelegateCommand(ReferenceSearchSelection,
                () => _searchLauncher != null && Selection.Any());
        }

        /// <inheritdoc />
        public IProjectContext ProjectContext { get; }

        /// <inheritdoc />
        public IEnumerable<IDockablePartFactory> PartFactories { get; }

        /// <inheritdoc />
        public ObservableCollection<DockablePartViewModelBase> Parts { get; }

        /// <summary>
        /// The last selection handed to the parts.
        /// </summary>
        public ModelSelection Selection { get; private set; } = ModelSelection.Empty;

        /// <summary>
        /// The search box of the search, or null when no search is composed.
        /// </summary>
        public object SearchBox => _searchLauncher?.Value.SearchBox;

        /// <summary>
        /// Opens a part; the parameter is the factory id.
        /// </summary>
        public ICommand OpenPartCommand { get; }

        /// <summary>
        /// Closes the part given as parameter.
        /// </summary>
        public ICommand ClosePartCommand { get; }

        /// <summary>
        /// Searches the references of the first selected part.
        /// </summary>
        public ICommand ReferenceSearchCommand { get; }

        /// <inheritdoc />
        public DockablePartViewModelBase ActivePart
        {
            get { return _activePart; }
            set
            {
                if (SetProperty(ref _activePart, value))
                {
                    value?.GetService<IFocusService>()?.RequestFocus();
                }
            }
        }

        /// <inheritdoc />
        public DockablePartViewModelBase OpenPart(string factoryId)
        {
            var factory = PartFactories.FirstOrDefault(f => f.Id == factoryId)
                          ?? throw new InvalidOperationException($"No part factory has the id '{factoryId}'.");
            _partCounts.TryGetValue(factoryId, out var count);
            _partCounts[factoryId] = ++count;

            var part = factory.CreatePart(this, new WorkbenchPartId(factoryId, count));
            part.Parent = this;
            Parts.Add(part);

            var producer = part.GetService<ISelectionProducer>();
            if (producer != null)
            {
                producer.SelectionChanged += OnPartSelectionChanged;
            }

            // A new part starts with what is selected now.
            var consumer = part.GetService<ISelectionConsumer>();
            if (consumer != null && Selection.Any())
            {
                HandOut(() => consumer.UpdateSelection(_selectionSource, Selection));
            }

            ActivePart = part;
            return part;
        }

        /// <summary>
        /// Closes and disposes <paramref name="part"/>; the last open part becomes active when it was.
        /// </summary>
        public void ClosePart(DockablePartViewModelBase part)
        {
            if (part == null || !Parts.Remove(part))
            {
                return;
            }

            var producer = part.GetService<ISelectionProducer>();
            if (producer != null)
            {
                producer.SelectionChanged -= OnPartSelectionChanged;
            }

            if (ActivePart == part)
            {
                ActivePart = Parts.LastOrDefault();
            }

            part.Dispose();
        }

        /// <inheritdoc />
        public void PublishSelection(SelectionSource source, ModelSelection selection)
        {
            Publish(source, selection, null);
        }

        /// <summary>
        /// Closes every part.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var part in Parts.ToList())
                {
                    ClosePart(part);
                }
            }

            base.Dispose(disposing);
        }

        private void OnPartSelectionChanged(object sender, EventArgs e)
        {
            var producer = (ISelectionProducer)sender;
            var part = Parts.FirstOrDefault(p => p.GetService<ISelectionProducer>() == producer);
            Publish(producer.Source, producer.Selection, part);
        }

        /// <summary>
        /// Hands the selection to every part but the publishing one. A selection that a part publishes while it
        /// follows another (or the current one when it opens) is not handed on, so parts that answer a selection
        /// with their own cannot loop.
        /// </summary>
        private void Publish(SelectionSource source, ModelSelection selection, DockablePartViewModelBase publisher)
        {
            if (_isPublishing)
            {
                return;
            }

            Selection = selection ?? ModelSelection.Empty;
            _selectionSource = source;
            HandOut(() =>
            {
                foreach (var part in Parts.Where(p => p != publisher).ToList())
                {
                    part.GetService<ISelectionConsumer>()?.UpdateSelection(source, Selection);
                }
            });

            ((DelegateCommand)ReferenceSearchCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs <paramref name="handOut"/>, during which parts follow a selection and publish nothing further.
        /// </summary>
        private void HandOut(Action handOut)
        {
            var wasPublishing = _isPublishing;
            _isPublishing = true;
            try
            {
                handOut();
            }
            finally
            {
                _isPublishing = wasPublishing;
            }
        }

        private void ReferenceSearchSelection()
        {
            var part = Selection.FirstOrDefault();
            if (part != null && _searchLauncher != null)
            {
                _searchLauncher.Value.ReferenceSearch(part).FireAndForget();
            }
        }
    }
}
