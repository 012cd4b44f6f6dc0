/*
 * Runs the studio's text and reference searches in a single shared overlay and builds the previews
 * shown for its results. The constructor sorts the imported result, reference and preview
 * factories into fixed orders, creates one category view model and one filter per category with
 * their visibility kept in step, and wires the overlay's commands to the private handlers. Each
 * search first shows the overlay, stores itself as the action the refresh command repeats, then
 * awaits the overlay and reports completion. Selecting a result collects its references once and
 * shows a preview; selecting a reference previews it instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Search.ViewModels;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Search.Controller
{
    /// <summary>
    /// Owns the one search overlay: its categories and filters, the ordered factories, every
    /// command, and the text and reference searches started from the main window.
    /// </summary>
    [Export(typeof(ISearchController))]
    [Export(typeof(ISearchLauncher))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class SearchController : ISearchController, ISearchLauncher
    {
        // The first factory that accepts a part wins, so the VTA factories come before the view and
        // template ones (an animated widget may also sit in a view or template).
        private static readonly Type[] ResultFactoryOrder =
        {
            typeof(VtaResultFactory), typeof(ViewResultFactory), typeof(TemplateResultFactory), typeof(PropertiesResultFactory),
            typeof(LogicStateResultFactory), typeof(HapticStateResultFactory), typeof(EventResultFactory),
            typeof(DatapoolResultFactory), typeof(ScriptResultFactory)
        };

        /// <summary>
        /// As with results, order decides which reference factory describes a referencing part
        /// first.
        /// </summary>
        private static readonly Type[] ReferenceFactoryOrder =
        {
            typeof(VtaReferenceResultFactory), typeof(ParentViewReferenceResultFactory), typeof(TemplateInstancesReferenceSearchResultFactory),
            typeof(LogicParentStateReferenceResultFactory), typeof(HapticParentStateReferenceResultFactory),
            typeof(LogicTransitionReferenceResultFactory), typeof(HapticTransitionReferenceResultFactory),
            typeof(ScriptReferenceResultFactory), typeof(ScriptedListValueReferenceResultFactory),
            typeof(ConditionalScriptValueReferenceResultFactory), typeof(WidgetPropertyReferenceResultFactory),
            typeof(DatapoolReferenceResultFactory)
        };

        private static readonly Type[] PreviewFactoryOrder =
        {
            typeof(VtaPreviewFactory), typeof(ViewPreviewFactory), typeof(TemplatePreviewFactory),
            typeof(LogicStatePreviewFactory), typeof(HapticStatePreviewFactory),
            typeof(LogicTransitionPreviewFactory), typeof(HapticTransitionPreviewFactory),
            typeof(EventPreviewFactory), typeof(DatapoolPreviewFactory), typeof(ScriptTriggerPreviewFactory)
        };

        private readonly ISearchService _searchService;
        private readonly IDispatcher _dispatcher;
        private readonly IWindowManager _windowManager;
        private readonly INavigationController _navigationController;
        private readonly IProjectContext _projectContext;
        /// <summary>
        /// Kept as a field so the refresh command's enabled state can be raised again when the
        /// checked-out version changes.
        /// </summary>
        private readonly DelegateCommand _refreshCommand;
        /// <summary>
        /// Holds the three factory lists in their sorted order; searches, reference collection and
        /// previews all go through it.
        /// </summary>
        private readonly SearchResultFactories _factories;

        /// <summary>
        /// Orders the imported factories and creates the overlay with one category view model and
        /// one filter per category.
        /// </summary>
        [ImportingConstructor]
        public SearchController(ISearchService searchService, IDispatcher dispatcher, IWindowManager windowManager,
                                INavigationController navigationController, IProjectContext projectContext,
                                [ImportMany] IEnumerable<ISearchResultFactory> resultFactories,
                                [ImportMany] IEnumerable<IReferenceSearchResultFactory> referenceFactories,
                                [ImportMany] IEnumerable<ISearchPreviewFactory> previewFactories)
        {
            _factories = new SearchResultFactories(InOrder(resultFactories, ResultFactoryOrder),
                                                   InOrder(referenceFactories, ReferenceFactoryOrder),
                                                   InOrder(previewFactories, PreviewFactoryOrder));
            _searchService = searchService;
            _dispatcher = dispatcher;
            _windowManager = windowManager;
            _navigationController = navigationController;
            _projectContext = projectContext;

            Overlay = new SearchOverlayViewModel();
            foreach (var category in DefaultSearchCategories.All)
            {
                // Script results get a comparer that uses the project context; every other
                // category shares the single default comparer.
                var comparer = category == DefaultSearchCategories.Scripts
                        ? new ScriptResultItemComparer(projectContext)
                        : SearchResultItemComparer.Instance;
                var categoryViewModel = new SearchCategoryViewModel(category, comparer);
                var filter = new SearchCategoryFilterViewModel(category);
                // Checking or clearing a filter copies its state to the category's visibility.
                filter.Command = new DelegateCommand(() => categoryViewModel.IsVisible = filter.IsChecked);
                // Any property change of the category, not only IsVisible, copies the visibility
                // back, so a category hidden elsewhere also clears its filter.
                categoryViewModel.PropertyChanged += (sender, args) => filter.IsChecked = categoryViewModel.IsVisible;
                Overlay.Categories.Add(categoryViewModel);
                Overlay.Filters.Add(filter);
            }

            // Refresh reruns whatever search was stored last; with none stored, the null check
            // makes it do nothing.
            _refreshCommand = new DelegateCommand(() => Overlay.LastSearchAction?.Invoke().FireAndForget(), CanRefresh);
            Overlay.RefreshOverlayCommand = _refreshCommand;
            Overlay.SelectResultCommand = new DelegateCommand<object>(SelectResult);
            Overlay.SelectReferenceCommand = new DelegateCommand<object>(SelectReference);
            Overlay.JumpToElementCommand = new DelegateCommand<object>(JumpTo, CanJumpTo);
            Overlay.CloseOverlayCommand = new DelegateCommand(Close);
            // Refresh is only enabled while the searched version differs from the checked-out one,
            // so a version switch must re-evaluate it; the call is routed through the dispatcher.
            _projectContext.DatabaseView.CheckedOutVersionChanged += (sender, args) => _dispatcher.InvokeAsync(_refreshCommand.RaiseCanExecuteChanged);

            SearchBox = new SearchBoxViewModel(this);
        }

        /// <summary>
        /// Raised when a search ran to its end, telling whether it found something.
        /// </summary>
        public event EventHandler<SearchResultEventArgs> SearchCompleted;

        /// <summary>
        /// Gets the overlay.
        /// </summary>
        public SearchOverlayViewModel Overlay { get; }

        /// <inheritdoc />
        public object SearchBox { get; }

        /// <inheritdoc />
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            return _factories.CreatePreview(modelPart, projectContext);
        }

        /// <inheritdoc />
        public async Task Search(string searchText)
        {
            Show();
            // Stored before the await, so a refresh pressed while this search runs repeats the
            // same text; rerunning through Search stores the action again.
            Overlay.LastSearchAction = () => Search(searchText);
            await Overlay.Search(_searchService, _projectContext, searchText, _factories, _dispatcher);
            OnSearchEnded();
        }

        /// <inheritdoc />
        public async Task ReferenceSearch(IModelPart modelPart)
        {
            Show();
            Overlay.LastSearchAction = () => ReferenceSearch(modelPart);
            await Overlay.ReferenceSearch(_projectContext, modelPart, _factories);
            OnSearchEnded();
        }

        /// <summary>
        /// Orders the factories by the given type order; others follow in import order.
        /// </summary>
        private static List<T> InOrder<T>(IEnumerable<T> factories, Type[] order)
        {
            // OrderBy is stable, so factories with equal keys keep their import order.
            return factories.OrderBy(f =>
            {
                var index = Array.IndexOf(order, f.GetType());
                // Types missing from the order get key order.Length. With the nine result types, a
                // ViewResultFactory gets 1 and an unlisted factory gets 9, placing it after all
                // listed ones.
                return index < 0 ? order.Length : index;
            }).ToList();
        }

        private void OnSearchEnded()
        {
            // A search superseded by a newer one leaves the newer one active and reports nothing.
            if (!Overlay.IsSearchActive)
            {
                // The argument tells listeners whether the finished search produced any result
                // items.
                SearchCompleted?.Invoke(this, new SearchResultEventArgs(Overlay.HasResultItems));
            }
        }

        private bool CanRefresh()
        {
            // Enabled only after a search recorded its version and a different version is checked
            // out: searched A, checked out A gives false; after a switch to B it gives true.
            // Equals copes with a null checked-out version.
            return Overlay.SearchedVersion != null && !Equals(Overlay.SearchedVersion, _projectContext.DatabaseView.CheckedOutVersion);
        }

        /// <summary>
        /// Shows the overlay unless the main window shows it already (a dialog clears every window's overlay).
        /// </summary>
        private void Show()
        {
            // With no main window the comparison fails and ShowOverlay receives a null owner.
            if (_windowManager.MainWindow?.Overlay == Overlay)
            {
                return;
            }

            _windowManager.ShowOverlay(Overlay, _windowManager.MainWindow, SearchBox, false);
            // The flag is set only after the window manager was asked to show the overlay.
            Overlay.IsOpen = true;
        }

        private void Close()
        {
            _windowManager.CloseOverlay();
            // Clearing the preview disposes the one shown and forgets its part, so a reopened
            // overlay starts without it.
            ShowPreview(null);
            Overlay.IsOpen = false;
        }

        private void SelectResult(object selection)
        {
            // The result is read back from the overlay rather than cast from the selection, so the
            // overlay decides what counts as a selected result.
            Overlay.SetSelectedResult(selection);
            // A new result invalidates the previous reference selection, which belonged to another
            // result's list.
            Overlay.SelectedReference = null;
            var result = Overlay.SelectedResult;
            // References are collected only once per result; later selections reuse the stored
            // list.
            if (result != null && !result.ReferencesSearchPerformed)
            {
                CollectReferences(result);
            }

            ShowPreview(result?.Part);
        }

        private void SelectReference(object selection)
        {
            var reference = selection as SearchResultItemViewModel;
            Overlay.SelectedReference = reference;
            // Clearing the reference falls back to previewing the selected result's part.
            ShowPreview(reference?.Part ?? Overlay.SelectedResult?.Part);
        }

        /// <summary>
        /// Lists the real references to the result's part and the factories' virtual ones that a
        /// reference factory describes.
        /// </summary>
        private void CollectReferences(SearchResultItemViewModel result)
        {
            var ctx = _projectContext;
            // Concat is deferred: the model's own references and the factories' virtual ones are
            // only queried when the collection below copies the sequence.
            var parts = _searchService.FindReferences(ctx, result.Part).Concat<IModelPart>(_factories.GetVirtualReferences(result.Part, ctx));
            // Parts that no reference factory handles are dropped; each remaining part is
            // described by the factories, and Parent links it to the result it was found for.
            var references = parts.Where(part => _factories.CanHandleReferenceResult(part, ctx))
                    .Select(part => new SearchResultItemViewModel
                    {
                        Name = _factories.GetReferenceName(part, ctx),
                        Type = _factories.GetResultType(part, ctx),
                        ReferenceType = _factories.GetReferenceType(part, ctx),
                        Part = _factories.GetReferencingPart(part, ctx),
                        JumpTarget = _factories.GetReferencingJumpTarget(part, ctx),
                        IconPart = _factories.GetReferencingIconPart(part, ctx),
                        Parent = result
                    });
            // The ObservableCollection constructor enumerates the query here, which is when the
            // search service and factories actually run.
            result.References = new ObservableCollection<SearchResultItemViewModel>(references);
            // Set after the list is built, so a failing query leaves the result to be searched
            // again on its next selection.
            result.ReferencesSearchPerformed = true;
        }

        private void ShowPreview(IModelPart part)
        {
            var oldPreview = Overlay.Preview;
            // No part means no preview; a part that no preview factory handles gets the shared
            // dead preview, so the overlay can tell the two apart.
            Overlay.Preview = part == null ? null : CreatePreview(_projectContext, part) ?? DeadPreviewViewModel.Instance;
            Overlay.PreviewPart = part;
            // The old preview is disposed only after the overlay points to the new one, so it
            // never holds a disposed preview.
            oldPreview?.Dispose();
        }

        private bool CanJumpTo(object item)
        {
            // Items that are not result items, or have no jump target, cannot be jumped to.
            var target = (item as SearchResultItemViewModel)?.JumpTarget;
            return target != null && _navigationController.CanJumpTo(target);
        }

        private void JumpTo(object item)
        {
            // The direct cast relies on CanJumpTo having accepted the item; a main window that is
            // not a workbench is passed on as null.
            _navigationController.JumpTo(((SearchResultItemViewModel)item).JumpTarget, _windowManager.MainWindow as IWorkbenchViewModel);
        }
    }
}
