/*
 * Connects the events panel view models to the event, model-element, copy/paste and rename
 * services. Init(EventComponentViewModel) attaches the panel commands, builds the virtual event
 * list with a sorted and filtered collection view, and selects its first item.
 * Init(EventViewModel, ...) fills in each row's name, group choices, highlighting, context menu
 * and parameter menu. Model changes run through ProjectContext.Execute, and afterwards the
 * controller reselects the affected event, resets the filter to its name or returns focus to the
 * panel. The component's FilterQuery decides both which events are visible and how their names are
 * highlighted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

using Prism.Commands;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a new controller for each import instead of sharing one instance.
    /// </summary>
    [Export(typeof(IEventComponentController))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class EventComponentController : IEventComponentController
    {
        /// <summary>
        /// The injected services are assigned once by the importing constructor and never
        /// reassigned, so every view model initialised by this instance uses the same service set.
        /// </summary>
        private readonly IEventService _eventService;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly ITaskManager _taskManager;
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;
        private readonly IRenameController _renameController;
        private readonly INavigationController _navigationController;

        /// <summary>
        /// MEF calls this constructor and supplies each service from the container; the arguments
        /// are stored as given, without null checks.
        /// </summary>
        [ImportingConstructor]
        public EventComponentController(
            IEventService eventService,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            ITaskManager taskManager,
            IMenuFactory menuFactory,
            IDispatcher dispatcher,
            IRenameController renameController,
            INavigationController navigationController)
        {
            _eventService = eventService;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _taskManager = taskManager;
            _menuFactory = menuFactory;
            _dispatcher = dispatcher;
            _renameController = renameController;
            _navigationController = navigationController;
        }

        /// <summary>
        /// Commands are attached before the list is built, because UpdateFilteredEvents already
        /// sets SelectedItem and scrolls to it.
        /// </summary>
        public void Init(EventComponentViewModel viewModel)
        {
            InitCommands(viewModel);
            UpdateFilteredEvents(viewModel);

            // NavigateToFiltered gets four callbacks: a visibility test for a model part, in-panel
            // navigation to the part's nearest event, the component's ResetFilter, and opening the
            // part in a new events component.
            viewModel.NavigateToFiltered = new NavigateToFilteredViewModel(path => IsFiltered(path, viewModel), p => NavigateToModelPart(p, viewModel),
                viewModel.ResetFilter, p => OpenInNew(p, viewModel));
        }

        /// <summary>
        /// Per-row setup: the group list is the project's own EventGroups collection, and the
        /// highlight uses the component's current FilterQuery, so a row loaded later still matches
        /// the active filter.
        /// </summary>
        public void Init(EventViewModel viewModel, EventComponentViewModel componentViewModel)
        {
            IEvent evt = viewModel.Event;
            viewModel.EventName = evt.Name;
            viewModel.EventGroups = viewModel.ProjectContext.Project.Model.EventGroups.Items;
            viewModel.SelectedEventGroup = evt.EventGroup;
            viewModel.HighlightedName = FilterUtils.HighlightFilter(viewModel.EventName, componentViewModel.FilterQuery);
            // ChangeGroupCommand reads SelectedEventGroup when it runs, so the binding must have
            // written the new group to the view model first.
            viewModel.ChangeGroupCommand = new DelegateCommand(() => ChangeGroup(viewModel));
            viewModel.RenameCommand = new DelegateCommand<RenameInfo>(info => RenameEvent(viewModel, componentViewModel, info));
            viewModel.ContextMenu = _menuFactory.CreateMenu("events-contextmenu", viewModel);
            viewModel.CreateEventParameterCommands = CreateEventParameterCommands(viewModel);
        }

        /// <summary>
        /// Select is lazy, so the menu items are rebuilt each time the sequence is enumerated. All
        /// items share one command instance and pass their type as CommandParameter.
        /// </summary>
        private IEnumerable<IMenuItemViewModel> CreateEventParameterCommands(EventViewModel viewModel)
        {
            IEnumerable<IType> propertyTypes = viewModel.ProjectContext.TypeManager.GetEventParametersPropertyTypes();
            // FireAndForget starts the parameter creation without awaiting it, so the command
            // returns before the parameter exists.
            DelegateCommand<IType> createParameterCommand = new DelegateCommand<IType>(type => CreateEventParameter(viewModel, type).FireAndForget());
            
            return propertyTypes.Select(type => CreateEventParameterMenuItem(type, createParameterCommand));
        }

        /// <summary>
        /// A null entry in the type sequence becomes a menu separator instead of a command item.
        /// </summary>
        private static IMenuItemViewModel CreateEventParameterMenuItem(IType type, ICommand command)
        {
            if(type == null)
            {
                return MenuItemViewModel.Separator;
            }
            
            return new MenuItemViewModel
            {
                Header = type.DefaultName, 
                Command = command, 
                CommandParameter = type
            };
        }

        /// <summary>
        /// The UI steps run only after the awaited AddParameter completes: the row is expanded so
        /// the new parameter is visible, then selected, then put into edit mode.
        /// </summary>
        private async Task CreateEventParameter(EventViewModel viewModel, IType type)
        {
            IEventParameter parameter = await viewModel.ProjectContext
                .Execute(session => _eventService.AddParameter(session, viewModel.Event, type));
            viewModel.IsExpanded = true;
            viewModel.SetSelectedParameter(parameter);
            viewModel.EditSelectedParameter();
        }

        /// <summary>
        /// Static Equals also handles null groups on either side. An unchanged group skips the
        /// model operation, and the Execute call is not awaited, so this method returns before the
        /// change is applied.
        /// </summary>
        private void ChangeGroup(EventViewModel viewModel)
        {
            IEvent evt = viewModel.Event;
            IEventGroup eventGroup = viewModel.SelectedEventGroup;

            if (Equals(eventGroup, evt.EventGroup))
            {
                return;
            }

            viewModel.ProjectContext
                .Execute(session => _eventService.SetEventGroup(session, evt, eventGroup));
        }

        /// <summary>
        /// Only loaded virtual items are re-highlighted here. Items that load later get their
        /// highlight from Init(EventViewModel, ...), which reads the same FilterQuery.
        /// </summary>
        public void HighlightFilteredEvents(EventComponentViewModel viewModel)
        {
            List<VirtualEventListItem> loadedEvents = viewModel.FilteredEvents
                .OfType<VirtualEventListItem>()
                .Where(p => p.IsLoaded)
                .ToList();

            foreach(VirtualEventListItem loadedEvent in loadedEvents)
            {
                EventViewModel evt = loadedEvent.Data;
                evt.HighlightedName = FilterUtils.HighlightFilter(evt.EventName, viewModel.FilterQuery);
            }

            HandleSelection(viewModel, loadedEvents);
        }

        /// <summary>
        /// With no selection, the first loaded visible item is chosen, which may be null. With
        /// empty filter text, the selection is kept and scrolled into view. Otherwise the first
        /// loaded match replaces it. For example, with filter text set and loaded visible items X
        /// then Y, X becomes selected. If nothing matches, the old selection stays.
        /// </summary>
        private static void HandleSelection(EventComponentViewModel viewModel, IEnumerable<VirtualEventListItem> loadedEvents)
        {
            VirtualEventListItem firstLoadedEvent = loadedEvents.FirstOrDefault();

            if(viewModel.SelectedItem == null)
            {
                viewModel.SelectedItem = firstLoadedEvent;
                return;
            }

            if(string.IsNullOrEmpty(viewModel.FilterText))
            {
                viewModel.BringSelectionIntoView();
                return;
            }

            if(firstLoadedEvent != null)
            {
                viewModel.SelectedItem = firstLoadedEvent;
            }
        }

        /// <summary>
        /// Navigation goes to the part's nearest enclosing event. When there is none,
        /// SetSelectedItem receives null and does nothing.
        /// </summary>
        private void NavigateToModelPart(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            IEvent evt = GetEvent(modelPart);

            SetSelectedItem(viewModel, evt);
        }

        private void OpenInNew(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            // The string names the component kind that the navigation controller opens for the
            // part in the given workbench.
            _navigationController.OpenInNew(modelPart, "studio_events_component", viewModel.Workbench);
        }

        private static IEvent GetEvent(IModelPart modelPart)
        {
            return modelPart.GetNearest<IEvent>();
        }

        /// <summary>
        /// Non-event or null elements are ignored. The search covers the whole VirtualEventList,
        /// not the filtered view, so an event hidden by the filter can still be selected. Scrolling
        /// happens only when a matching item is found.
        /// </summary>
        public void SetSelectedItem(EventComponentViewModel viewModel, IModelElement element)
        {
            if(!(element is IEvent currentEvent))
            {
                return;
            }

            VirtualEventListItem virtualEvent = viewModel.VirtualEventList
                .FirstOrDefault(e => e.Event.Equals(currentEvent));

            if(virtualEvent != null)
            {
                viewModel.SelectedItem = virtualEvent;
                viewModel.BringSelectionIntoView();
            }
        }

        /// <summary>
        /// Add is always enabled. Rename and delete need a selected item that is already loaded,
        /// while copy and paste defer to the copy/paste service.
        /// </summary>
        private void InitCommands(EventComponentViewModel viewModel)
        {
            viewModel.AddEventCommand = new DelegateCommand(() => CreateEvent(viewModel));
            viewModel.ActivateRenameCommand = new DelegateCommand(() => ActivateRenameForSelectedItem(viewModel, RenameMode.LocalRename), () => IsLoaded(viewModel));
            viewModel.ActivateRenameGlobalCommand = new DelegateCommand(() => ActivateRenameForSelectedItem(viewModel, RenameMode.GlobalReplaceRenameSymbol), () => IsLoaded(viewModel));
            viewModel.DeleteCommand = new DelegateCommand(() => DeleteEvent(viewModel), () => IsLoaded(viewModel));
            viewModel.CopyCommand = new DelegateCommand(() => CopyEvent(viewModel), () => CanCopy(viewModel));
            viewModel.PasteCommand = new DelegateCommand(() => PasteEvent(viewModel), () => CanPaste(viewModel));
        }

        /// <summary>
        /// async void, so callers cannot await it or observe its failures. The highlight is
        /// refreshed before the rename starts. onError restores the old name and re-highlights it,
        /// and onNameUpdated sets RenameMode.None, which leaves edit mode.
        /// </summary>
        private async void RenameEvent(EventViewModel viewModel, EventComponentViewModel eventComponentViewModel, RenameInfo info)
        {
            string newName = info.Name;
            RenameMode renameMode = info.Mode;

            IProjectContext projectContext = viewModel.ProjectContext;
            IList<IEvent> allItems = projectContext.Project.Model.Events.Items;

            SetFormattedText(viewModel, eventComponentViewModel);

            // The full event list goes to the rename controller together with the event, which is
            // passed as two separate arguments.
            await _renameController.RenameAsync(
                projectContext, 
                allItems,
                viewModel.Event, 
                viewModel.Event,
                newName,
                renameMode,
                onError: () =>
                {
                    viewModel.RestoreName();
                    SetFormattedText(viewModel, eventComponentViewModel);
                },
                onNameUpdated: () => ActivateRename(RenameMode.None, viewModel));
            
            eventComponentViewModel.RequestFocus();
            // The filter is reset to the event's current name (the new one, or the old one after a
            // refused rename) so the event stays visible under live filtering.
            eventComponentViewModel.ResetFilter(viewModel.Event.Name);
            // The scroll is queued on the component's dispatcher instead of being called directly,
            // so it runs after the work currently executing on that dispatcher.
            await eventComponentViewModel.Dispatcher.InvokeAsync(eventComponentViewModel.BringSelectionIntoView);
        }

        private void SetFormattedText(EventViewModel viewModel, EventComponentViewModel eventComponentViewModel)
        {
            viewModel.HighlightedName = FilterUtils.HighlightFilter(viewModel.EventName, eventComponentViewModel.FilterQuery);
        }

        /// <summary>
        /// The controller passes itself to the list builder along with the services the rows need.
        /// The collection view then filters each item through its event and enables live sorting
        /// and filtering on Event.Name, so renames re-sort and re-filter without a manual refresh.
        /// </summary>
        private void UpdateFilteredEvents(EventComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            IList<IEvent> allEvents = projectContext.Project.Model.Events.Items;
            viewModel.VirtualEventList = EventViewModelListBuilder.Create(allEvents, projectContext, this, _taskManager, _eventService, viewModel, _dispatcher, _renameController);

            ListCollectionView eventCollection = viewModel.VirtualEventList.CreateView();
            // Setting CustomSort makes the view sort with this comparer instead of
            // SortDescriptions.
            eventCollection.CustomSort = DefaultStringComparer.DefaultInstance;
            eventCollection.Filter = virtualItem => IsFiltered(GetEventFromVirtualEventListItem(virtualItem), viewModel);
            viewModel.FilteredEvents = eventCollection;
            
            SortNodes(viewModel.FilteredEvents);
            FilterNodes(viewModel.FilteredEvents);
            
            IEnumerable<VirtualEventListItem> loadedVirtualItems = viewModel.FilteredEvents.OfType<VirtualEventListItem>();
            // The first visible item is selected, or null when the filter hides everything.
            viewModel.SelectedItem = loadedVirtualItems.FirstOrDefault();
            viewModel.BringSelectionIntoView();
        }

        /// <summary>
        /// Live sorting applies only to views that support live shaping. Otherwise the order
        /// changes only on refresh.
        /// </summary>
        private static void SortNodes(ICollectionView collection)
        {
            if(!(collection is ICollectionViewLiveShaping liveShapingView))
            {
                return;
            }

            liveShapingView.LiveSortingProperties.Add("Event.Name");
            liveShapingView.IsLiveSorting = true;
        }

        private static void FilterNodes(ICollectionView collection)
        {
            if(!(collection is ICollectionViewLiveShaping liveShapingView))
            {
                return;
            }

            liveShapingView.LiveFilteringProperties.Add("Event.Name");
            liveShapingView.IsLiveFiltering = true;
        }

        /// <summary>
        /// Requires a part inside an event: with no enclosing event, evt is null and the Filter
        /// call throws.
        /// </summary>
        private static bool IsFiltered(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            IEvent evt = GetEvent(modelPart);
            return IsFiltered(evt, viewModel);
        }

        /// <summary>
        /// The event itself decides whether it matches the query, and true keeps it visible.
        /// </summary>
        private static bool IsFiltered(IEvent evt, EventComponentViewModel viewModel)
        {
            return evt.Filter(viewModel.FilterQuery);
        }

        /// <summary>
        /// The view holds only VirtualEventListItem objects; any other item would fail this cast
        /// with InvalidCastException.
        /// </summary>
        private IEvent GetEventFromVirtualEventListItem(object item)
        {
            VirtualEventListItem virtualEvent = (VirtualEventListItem) item;
            return virtualEvent.Event;
        }

        /// <summary>
        /// The new event is created in the project's root model. SetSelectedItem finds it only if
        /// VirtualEventList already holds it when Execute completes. A local rename is then
        /// started, and the filter is reset to the default name so the new row stays visible.
        /// </summary>
        private async void CreateEvent(EventComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            IEvent evt = await projectContext.Execute(session =>
            {
                IModule module = projectContext.Project.Model;
                return _eventService.CreateEvent(session, projectContext, module);
            });

            SetSelectedItem(viewModel, evt);
            ActivateRenameForSelectedItem(viewModel, RenameMode.LocalRename);
            viewModel.ResetFilter(evt.Name);
        }

        /// <summary>
        /// GetDataAsync supplies the row view model, possibly loading it first. Nothing happens
        /// without a selection.
        /// </summary>
        private async void ActivateRenameForSelectedItem(EventComponentViewModel viewModel, RenameMode mode)
        {
            if (viewModel.SelectedItem != null)
            {
                EventViewModel eventViewModel = await viewModel.SelectedItem.GetDataAsync();
                ActivateRename(mode, eventViewModel);
            }
        }

        private void ActivateRename(RenameMode mode, EventViewModel viewModel)
        {
            viewModel.RenameMode = mode;
        }

        private async void DeleteEvent(EventComponentViewModel viewModel)
        {
            // The delete is queued; the event selected when the command fired is captured first.
            IEvent selectedEvent = viewModel.SelectedItem.Event;
            // RequestFocus runs only after the awaited queued Execute completes.
            await viewModel.ProjectContext
                .Execute(session => _modelElementService.DeleteElements(session, viewModel.ProjectContext, selectedEvent), ExecutionMode.Queued);
            
            viewModel.RequestFocus();
        }

        private async void CopyEvent(EventComponentViewModel viewModel)
        {
            IEvent selectedEvent = viewModel.SelectedItem.Event;
            // The copy runs as a queued action labelled "copy" and cannot be cancelled, because it
            // uses CancellationToken.None.
            await new DelegateAction(() => _copyPasteService.Copy(viewModel.ProjectContext, selectedEvent),
                "copy", CancellationToken.None, true).ExecuteQueued();
        }

        private async void PasteEvent(EventComponentViewModel viewModel)
        {
            // The paste target is the event selected when the command fired.
            IEvent targetEvent = viewModel.SelectedItem.Event;
            // This Execute overload also passes the transaction, which Paste uses directly.
            IModelElement element = await viewModel.ProjectContext.Execute((session, tx) =>
            {
                PasteContext pasteContext = new PasteContext
                {
                    TargetElement = targetEvent,
                    ProjectContext = viewModel.ProjectContext
                };
                return _copyPasteService.Paste(tx, pasteContext);
            }, ExecutionMode.Queued);

            // If the pasted element is not an event in the list, the selection is unchanged and
            // the filter is reset to the previously selected event's name.
            SetSelectedItem(viewModel, element);
            viewModel.ResetFilter(viewModel.SelectedItem.Event.Name);
        }

        /// <summary>
        /// Both conditions are required, because the rename and delete actions work on a row whose
        /// data is already loaded.
        /// </summary>
        private bool IsLoaded(EventComponentViewModel viewModel)
        {
            return viewModel.SelectedItem != null && viewModel.SelectedItem.IsLoaded;
        }

        /// <summary>
        /// The null guard keeps CanCopy from dereferencing a missing selection while the list is
        /// empty.
        /// </summary>
        private bool CanCopy(EventComponentViewModel viewModel)
        {
            if(viewModel.SelectedItem == null)
            {
                return false;
            }

            return _copyPasteService.CanCopy(viewModel.ProjectContext, viewModel.SelectedItem.Event);
        }

        /// <summary>
        /// The PasteContext is built exactly as PasteEvent builds it, so the enabled state matches
        /// the real paste target.
        /// </summary>
        private bool CanPaste(EventComponentViewModel viewModel)
        {
            if(viewModel.SelectedItem == null)
            {
                return false;
            }

            PasteContext context = new PasteContext
            {
                TargetElement = viewModel.SelectedItem.Event,
                ProjectContext = viewModel.ProjectContext
            };
            return _copyPasteService.CanPaste(context);
        }
    }
}
