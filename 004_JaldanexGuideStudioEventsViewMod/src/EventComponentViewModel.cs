using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Utilities;

using Prism.Commands;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// The events panel: the module's events, filtered by text, with commands to add, rename,
    /// delete, copy and paste them. It publishes the selected event and follows navigation to events.
    /// </summary>
    internal class EventComponentViewModel : DockablePartViewModelBase, ISelectionConsumer, IFocusService
    {
        private readonly IEventComponentController _controller;
        private readonly SelectionProducer _selectionProducer;
        private string _filterText = string.Empty;
        private VirtualEventList _virtualEventList;
        private ICollectionView _filteredEvents;
        private bool _hasFilteredEvents;
        private VirtualEventListItem _selectedItem;
        private NavigateToFilteredViewModel _navigateToFiltered;
        private ICommand _addEventCommand;
        private ICommand _activateRenameCommand;
        private ICommand _activateRenameGlobalCommand;
        private ICommand _deleteCommand;
        private ICommand _copyCommand;
        private ICommand _pasteCommand;

        /// <summary>
        /// Creates the panel; <see cref="IEventComponentController.Init(EventComponentViewModel)"/> fills it.
        /// </summary>
        public EventComponentViewModel(WorkbenchPartId componentId, IWorkbenchViewModel workbench,
            IEventComponentController controller, IDispatcher dispatcher)
            : base(componentId)
        {
            Workbench = workbench;
            Dispatcher = dispatcher;
            _controller = controller;
            _selectionProducer = new SelectionProducer(DefaultSelectionSources.EventComponent);

            Title = Resources.EventComponent_Title;

            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<ISelectionConsumer>(this);
            RegisterService<IFocusService>(this);
        }

        /// <summary>
        /// Raised when the view should scroll the selected event into view.
        /// </summary>
        public event EventHandler BringSelectionIntoViewRequested;

        /// <summary>
        /// The workbench holding the panel.
        /// </summary>
        public IWorkbenchViewModel Workbench { get; }

        /// <summary>
        /// The open project.
        /// </summary>
        public IProjectContext ProjectContext => Workbench.ProjectContext;

        /// <summary>
        /// Runs actions on the UI thread.
        /// </summary>
        public IDispatcher Dispatcher { get; }

        /// <summary>
        /// Asks the view to focus the selected event.
        /// </summary>
        public FocusTrigger FocusTrigger { get; } = new FocusTrigger();

        /// <summary>
        /// The filter text; a change filters the list again and highlights the matches.
        /// </summary>
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (!SetProperty(ref _filterText, value ?? string.Empty))
                {
                    return;
                }

                FilterQuery = new FilterQuery(_filterText);
                if (_hasFilteredEvents)
                {
                    RefreshFilteredEvents();
                }
            }
        }

        /// <summary>
        /// The query made from <see cref="FilterText"/>.
        /// </summary>
        public FilterQuery FilterQuery { get; private set; } = new FilterQuery(string.Empty);

        /// <summary>
        /// The entries of all events; replacing it stops the old list following the events.
        /// </summary>
        public VirtualEventList VirtualEventList
        {
            get => _virtualEventList;
            set
            {
                if (_virtualEventList != null)
                {
                    _virtualEventList.CollectionChanged -= OnVirtualEventListChanged;
                    _virtualEventList.Dispose();
                }

                SetProperty(ref _virtualEventList, value);
                if (value != null)
                {
                    value.CollectionChanged += OnVirtualEventListChanged;
                }
            }
        }

        /// <summary>
        /// The sorted and filtered view of <see cref="VirtualEventList"/> that the panel shows.
        /// </summary>
        public ICollectionView FilteredEvents
        {
            get => _filteredEvents;
            set
            {
                SetProperty(ref _filteredEvents, value);
                _hasFilteredEvents = true;
            }
        }

        /// <summary>
        /// The selected entry; it is published as the workbench selection.
        /// </summary>
        public VirtualEventListItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                VirtualEventListItem oldItem = _selectedItem;
                if (!SetProperty(ref _selectedItem, value))
                {
                    return;
                }

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= OnSelectedItemChanged;
                }

                if (value != null)
                {
                    value.PropertyChanged += OnSelectedItemChanged;
                }

                RaiseCanExecuteChanged();
                _selectionProducer.Selection = value == null ? ModelSelection.Empty : ModelSelection.FromParts(value.Event);
            }
        }

        /// <summary>
        /// Offers to reset the filter or to open a new panel when navigation reaches a hidden event.
        /// </summary>
        public NavigateToFilteredViewModel NavigateToFiltered
        {
            get => _navigateToFiltered;
            set => SetProperty(ref _navigateToFiltered, value);
        }

        /// <summary>
        /// Adds an event and opens its name editor.
        /// </summary>
        public ICommand AddEventCommand
        {
            get => _addEventCommand;
            set => SetProperty(ref _addEventCommand, value);
        }

        /// <summary>
        /// Opens the name editor of the selected event, renaming it alone.
        /// </summary>
        public ICommand ActivateRenameCommand
        {
            get => _activateRenameCommand;
            set => SetProperty(ref _activateRenameCommand, value);
        }

        /// <summary>
        /// Opens the name editor of the selected event, renaming its uses too.
        /// </summary>
        public ICommand ActivateRenameGlobalCommand
        {
            get => _activateRenameGlobalCommand;
            set => SetProperty(ref _activateRenameGlobalCommand, value);
        }

        /// <summary>
        /// Deletes the selected event.
        /// </summary>
        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set => SetProperty(ref _deleteCommand, value);
        }

        /// <summary>
        /// Copies the selected event.
        /// </summary>
        public ICommand CopyCommand
        {
            get => _copyCommand;
            set => SetProperty(ref _copyCommand, value);
        }

        /// <summary>
        /// Pastes beside the selected event.
        /// </summary>
        public ICommand PasteCommand
        {
            get => _pasteCommand;
            set => SetProperty(ref _pasteCommand, value);
        }

        /// <summary>
        /// Sets the filter text to <paramref name="filterText"/>.
        /// </summary>
        public void ResetFilter(string filterText)
        {
            FilterText = filterText;
        }

        /// <summary>
        /// Asks the view to scroll the selected event into view.
        /// </summary>
        public void BringSelectionIntoView()
        {
            BringSelectionIntoViewRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the view to focus the selected event.
        /// </summary>
        public void RequestFocus()
        {
            FocusTrigger.RequestFocus();
        }

        /// <summary>
        /// Navigates to the event of the first selected part, unless this panel published the selection.
        /// </summary>
        public void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            if (source == DefaultSelectionSources.EventComponent)
            {
                return;
            }

            IModelPart part = selection.FirstOrDefault();
            if (part != null)
            {
                NavigateToFiltered?.Navigate(part);
            }
        }

        private void RefreshFilteredEvents()
        {
            // Live filtering follows only the event names, so a new query needs a refresh.
            FilteredEvents.Refresh();
            _controller.HighlightFilteredEvents(this);
        }

        private void OnVirtualEventListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When the selected event goes, the next entry the filter shows is selected, else the one before.
            if (SelectedItem != null && e.OldItems != null && e.OldItems.Contains(SelectedItem))
            {
                SelectedItem = VirtualEventList.Skip(e.OldStartingIndex)
                    .Concat(VirtualEventList.Take(e.OldStartingIndex).Reverse())
                    .FirstOrDefault(i => i.Event.Filter(FilterQuery));
            }
        }

        private void OnSelectedItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VirtualEventListItem.IsLoaded))
            {
                RaiseCanExecuteChanged();
            }
        }

        private void RaiseCanExecuteChanged()
        {
            foreach (DelegateCommand command in new[] { ActivateRenameCommand, ActivateRenameGlobalCommand, DeleteCommand, CopyCommand, PasteCommand }.OfType<DelegateCommand>())
            {
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Stops following the events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VirtualEventList = null;
            }

            base.Dispose(disposing);
        }
    }
}
