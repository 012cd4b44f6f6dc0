using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

using Prism.Commands;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// One row of the events panel: the event's name with its inline editor, its group and its
    /// parameters. The panel is its <see cref="Ui.Mvvm.ViewModel.Parent"/>.
    /// </summary>
    internal class EventViewModel : Ui.Mvvm.ViewModel, IDisposable
    {
        private readonly IRenameController _renameController;
        private string _eventName;
        private IEnumerable<IEventGroup> _eventGroups;
        private IEventGroup _selectedEventGroup;
        private IList<HighlightedTextPart> _highlightedName;
        private IEnumerable<IMenuItemViewModel> _contextMenu;
        private IEnumerable<IMenuItemViewModel> _createEventParameterCommands;
        private bool _isExpanded;
        private RenameMode _renameMode;
        private IEventParameter _selectedParameter;
        private bool _isEditingParameter;
        private string _parameterName;

        /// <summary>
        /// Creates the row of <paramref name="evt"/>; the controller fills it.
        /// </summary>
        public EventViewModel(IEvent evt, IProjectContext projectContext, IRenameController renameController)
        {
            Event = evt;
            ProjectContext = projectContext;
            _renameController = renameController;
            CommitRenameCommand = new DelegateCommand(CommitRename);
            CancelRenameCommand = new DelegateCommand(CancelRename);
            CommitParameterNameCommand = new DelegateCommand(() => RenameSelectedParameterAsync().FireAndForget());
            CancelParameterNameCommand = new DelegateCommand(() => IsEditingParameter = false);
            Event.PropertyChanged += OnEventPropertyChanged;
        }

        /// <summary>
        /// The event of the row.
        /// </summary>
        public IEvent Event { get; }

        /// <summary>
        /// The project the event belongs to.
        /// </summary>
        public IProjectContext ProjectContext { get; }

        /// <summary>
        /// The name as shown and edited.
        /// </summary>
        public string EventName
        {
            get => _eventName;
            set => SetProperty(ref _eventName, value);
        }

        /// <summary>
        /// The module's event groups, to choose from.
        /// </summary>
        public IEnumerable<IEventGroup> EventGroups
        {
            get => _eventGroups;
            set => SetProperty(ref _eventGroups, value);
        }

        /// <summary>
        /// The chosen group; choosing one runs <see cref="ChangeGroupCommand"/>.
        /// </summary>
        public IEventGroup SelectedEventGroup
        {
            get => _selectedEventGroup;
            set
            {
                if (SetProperty(ref _selectedEventGroup, value))
                {
                    ChangeGroupCommand?.Execute(null);
                }
            }
        }

        /// <summary>
        /// The name split into parts, the filter matches marked.
        /// </summary>
        public IList<HighlightedTextPart> HighlightedName
        {
            get => _highlightedName;
            set => SetProperty(ref _highlightedName, value);
        }

        /// <summary>
        /// Gives the event the <see cref="SelectedEventGroup"/>.
        /// </summary>
        public ICommand ChangeGroupCommand { get; set; }

        /// <summary>
        /// Renames the event; its parameter is a <see cref="RenameInfo"/>.
        /// </summary>
        public ICommand RenameCommand { get; set; }

        /// <summary>
        /// Ends the inline editor, renaming the event to <see cref="EventName"/>.
        /// </summary>
        public ICommand CommitRenameCommand { get; }

        /// <summary>
        /// Ends the inline editor, keeping the name.
        /// </summary>
        public ICommand CancelRenameCommand { get; }

        /// <summary>
        /// The row's context menu.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> ContextMenu
        {
            get => _contextMenu;
            set => SetProperty(ref _contextMenu, value);
        }

        /// <summary>
        /// One menu item per parameter type, each adding a parameter of it.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> CreateEventParameterCommands
        {
            get => _createEventParameterCommands;
            set => SetProperty(ref _createEventParameterCommands, value);
        }

        /// <summary>
        /// Whether the parameters are shown.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// How the name is being edited; any mode other than the default opens the inline editor.
        /// </summary>
        public RenameMode RenameMode
        {
            get => _renameMode;
            set
            {
                if (SetProperty(ref _renameMode, value))
                {
                    OnPropertyChanged(nameof(IsRenaming));
                }
            }
        }

        /// <summary>
        /// True while the inline editor is open.
        /// </summary>
        public bool IsRenaming => RenameMode != default(RenameMode);

        /// <summary>
        /// The event's parameters; the model's collection notifies its changes.
        /// </summary>
        public IEnumerable<IEventParameter> Parameters => Event.Parameters;

        /// <summary>
        /// The selected parameter.
        /// </summary>
        public IEventParameter SelectedParameter
        {
            get => _selectedParameter;
            set => SetProperty(ref _selectedParameter, value);
        }

        /// <summary>
        /// True while the selected parameter's name is edited.
        /// </summary>
        public bool IsEditingParameter
        {
            get => _isEditingParameter;
            set => SetProperty(ref _isEditingParameter, value);
        }

        /// <summary>
        /// The edited name of the selected parameter.
        /// </summary>
        public string ParameterName
        {
            get => _parameterName;
            set => SetProperty(ref _parameterName, value);
        }

        /// <summary>
        /// Renames the selected parameter to <see cref="ParameterName"/>.
        /// </summary>
        public ICommand CommitParameterNameCommand { get; }

        /// <summary>
        /// Ends the parameter editor, keeping the name.
        /// </summary>
        public ICommand CancelParameterNameCommand { get; }

        /// <summary>
        /// Selects <paramref name="parameter"/>.
        /// </summary>
        public void SetSelectedParameter(IEventParameter parameter)
        {
            SelectedParameter = parameter;
        }

        /// <summary>
        /// Opens the name editor of the selected parameter.
        /// </summary>
        public void EditSelectedParameter()
        {
            if (SelectedParameter != null)
            {
                ParameterName = SelectedParameter.Name;
                IsEditingParameter = true;
            }
        }

        /// <summary>
        /// Shows the event's name again, dropping the edited text.
        /// </summary>
        public void RestoreName()
        {
            EventName = Event.Name;
        }

        private void CommitRename()
        {
            // XAML cannot build a RenameInfo, so the editor's plain command builds it here.
            RenameMode mode = RenameMode;
            RenameMode = default(RenameMode);
            RenameCommand?.Execute(new RenameInfo(EventName, mode));
        }

        private void CancelRename()
        {
            RenameMode = default(RenameMode);
            RestoreName();
        }

        private async Task RenameSelectedParameterAsync()
        {
            IEventParameter parameter = SelectedParameter;
            IsEditingParameter = false;
            await _renameController.RenameAsync(ProjectContext, Event.Parameters, parameter, parameter, ParameterName,
                RenameMode.LocalRename, onError: EditSelectedParameter, onNameUpdated: () => ParameterName = parameter.Name);
        }

        private void OnEventPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The row follows changes made elsewhere, e.g. in another panel; an open editor keeps its text.
            if (e.PropertyName == nameof(IEvent.Name) && !IsRenaming)
            {
                RestoreName();
                HighlightedName = FilterUtils.HighlightFilter(EventName, ((EventComponentViewModel) Parent).FilterQuery);
            }
            else if (e.PropertyName == nameof(IEvent.EventGroup))
            {
                SelectedEventGroup = Event.EventGroup;
            }
        }

        /// <summary>
        /// Stops following the event.
        /// </summary>
        public void Dispose()
        {
            Event.PropertyChanged -= OnEventPropertyChanged;
        }
    }
}
