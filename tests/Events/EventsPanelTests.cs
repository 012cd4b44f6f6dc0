using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Events.ViewModels;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Tests.Support;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests.Events
{
    /// <summary>
    /// The events panel through its real controller and the services, composed as the start composes them.
    /// The WPF list view cannot load here: the panel gets its event list as the controller would give it.
    /// </summary>
    public class EventsPanelTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly CompositionContainer _container;
        private readonly IEventComponentController _controller;
        private readonly WorkbenchViewModel _workbench;
        private readonly EventComponentViewModel _panel;
        private readonly Event _start = new Event { Name = "Start" };
        private readonly Event _stop = new Event { Name = "Stop" };

        public EventsPanelTests()
        {
            _project.Module.Events.Items.Add(_start);
            _project.Module.Events.Items.Add(_stop);
            _container = new CompositionContainer(new TypeCatalog(typeof(EventComponentController), typeof(EventComponentFactory),
                typeof(EventsContextMenuProvider), typeof(EventService), typeof(ModelElementService), typeof(CopyPasteService),
                typeof(DefaultTaskManager), typeof(MenuFactory), typeof(RenameController), typeof(NavigationController)),
                CompositionOptions.DisableSilentRejection);
            _container.ComposeExportedValue<IDispatcher>(new ImmediateDispatcher());

            _controller = _container.GetExportedValue<IEventComponentController>();
            _workbench = new WorkbenchViewModel(_project.Context, _container.GetExportedValues<IDockablePartFactory>(), null);
            _panel = new EventComponentViewModel(new WorkbenchPartId("studio_events_component", 1), _workbench, _controller,
                _container.GetExportedValue<IDispatcher>());
            // Init sets the commands, then stops where it builds the WPF list view.
            Assert.Throws<FileNotFoundException>(() => _controller.Init(_panel));
            _panel.VirtualEventList = EventViewModelListBuilder.Create(_project.Module.Events.Items, _project.Context, _controller,
                _container.GetExportedValue<ITaskManager>(), _container.GetExportedValue<IEventService>(), _panel,
                _container.GetExportedValue<IDispatcher>(), _container.GetExportedValue<IRenameController>());
        }

        public void Dispose()
        {
            _panel.Dispose();
            _container.Dispose();
            _project.Dispose();
        }

        private VirtualEventListItem Item(IEvent evt) => _panel.VirtualEventList.Single(i => i.Event == evt);

        private async Task<EventViewModel> Select(IEvent evt)
        {
            _panel.SelectedItem = Item(evt);
            return await _panel.SelectedItem.GetDataAsync();
        }

        private static void WaitUntil(Func<bool> condition)
        {
            SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(5));
            Assert.True(condition());
        }

        [Fact]
        public async Task AddingAnEventSelectsItAndStartsRenamingIt()
        {
            _panel.AddEventCommand.Execute(null);

            var added = Assert.Single(_project.Module.Events.Items.Except(new[] { _start, _stop }));
            Assert.Equal("Event1", added.Name);
            Assert.Same(added, _panel.SelectedItem.Event);
            var row = await _panel.SelectedItem.GetDataAsync();
            Assert.Same(row, _panel.SelectedItem.Data);
            Assert.Equal(RenameMode.LocalRename, row.RenameMode);
            Assert.Equal("Event1", _panel.FilterText);
            Assert.NotEmpty(row.ContextMenu);
        }

        [Fact]
        public async Task RenamingLocallyOrGloballyChangesTheNameAndAnInvalidNameIsRestored()
        {
            var machine = new CompoundState<Logic> { Name = "Main" };
            _project.Module.StateMachines.Add(machine);
            machine.SetScript("EnterAction", "raise(Start);");
            var row = await Select(_start);

            _panel.ActivateRenameGlobalCommand.Execute(null);
            Assert.Equal(RenameMode.GlobalReplaceRenameSymbol, row.RenameMode);
            row.EventName = "Go";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Go", _start.Name);
            Assert.False(row.IsRenaming);
            Assert.Equal("Go", _panel.FilterText);
            Assert.Equal("raise(Go);", machine.GetScript("EnterAction").Script);

            _panel.ActivateRenameCommand.Execute(null);
            row.EventName = "Begin";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Begin", _start.Name);
            Assert.Equal("raise(Go);", machine.GetScript("EnterAction").Script);

            _panel.ActivateRenameCommand.Execute(null);
            row.EventName = "Stop";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Begin", _start.Name);
            Assert.Equal("Begin", row.EventName);
        }

        [Fact]
        public async Task ChangingTheGroupAndAddingAParameterReachTheModel()
        {
            var group = new EventGroup { Name = "Input" };
            _project.Module.EventGroups.Items.Add(group);
            var row = await Select(_stop);
            Assert.Same(_project.Module.EventGroups.Items, row.EventGroups);

            row.SelectedEventGroup = group;
            Assert.Same(group, _stop.EventGroup);

            Assert.Contains(MenuItemViewModel.Separator, row.CreateEventParameterCommands);
            var floatItem = row.CreateEventParameterCommands.Single(i => Equals(i.Header, "Float"));
            floatItem.Command.Execute(floatItem.CommandParameter);
            var parameter = Assert.Single(_stop.Parameters);
            Assert.Equal(("Parameter1", "Float"), (parameter.Name, parameter.TypeName));
            Assert.True(row.IsExpanded);
            Assert.Same(parameter, row.SelectedParameter);
            Assert.True(row.IsEditingParameter);
        }

        [Fact]
        public async Task DeleteRemovesTheEventAndSelectsAnother()
        {
            await Select(_start);

            _panel.DeleteCommand.Execute(null);

            WaitUntil(() => !_project.Module.Events.Items.Contains(_start));
            WaitUntil(() => _panel.SelectedItem?.Event == _stop);
            Assert.DoesNotContain(_panel.VirtualEventList, i => i.Event == _start);
        }

        [Fact]
        public async Task CopyThenPasteAddsACopyAndSelectsIt()
        {
            await Select(_start);

            _panel.CopyCommand.Execute(null);
            WaitUntil(() => _panel.PasteCommand.CanExecute(null));
            _panel.PasteCommand.Execute(null);

            WaitUntil(() => _panel.SelectedItem.Event != _start);
            Assert.Equal(new[] { "Start", "Start1", "Stop" }, _project.Module.Events.Items.Select(e => e.Name));
            Assert.Same(_project.Module.Events.Items[1], _panel.SelectedItem.Event);
        }

        [Fact]
        public async Task NavigationToAHiddenEventOffersToResetTheFilter()
        {
            var parameter = new EventParameter { Name = "speed" };
            _start.Parameters.Add(parameter);
            IModelPart opened = null;
            _panel.NavigateToFiltered = new NavigateToFilteredViewModel(p => p.GetNearest<IEvent>().Filter(_panel.FilterQuery),
                p => _controller.SetSelectedItem(_panel, p.GetNearest<IEvent>()), _panel.ResetFilter, p => opened = p);
            await Select(_stop);
            _panel.FilterText = "Sto";

            _panel.UpdateSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(parameter));
            Assert.True(_panel.NavigateToFiltered.IsHidden);
            Assert.Same(_stop, _panel.SelectedItem.Event);

            _panel.NavigateToFiltered.ResetFilterCommand.Execute(null);
            Assert.Equal(string.Empty, _panel.FilterText);
            Assert.Same(_start, _panel.SelectedItem.Event);
            Assert.Null(opened);
        }

        [Fact]
        public void OpenInNewReachesTheEventsFactory()
        {
            var navigation = _container.GetExportedValue<INavigationController>();
            Assert.True(navigation.CanJumpTo(_start));

            // The new panel is built and initialised; here its Init stops at the WPF list view, as above.
            Assert.Throws<FileNotFoundException>(() => navigation.OpenInNew(_start, "studio_events_component", _workbench));
        }
    }
}
