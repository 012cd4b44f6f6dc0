/*
 * Tests the events panel opened through its factory on a workbench, with the event, model element,
 * copy-paste, task, menu, rename and navigation services from a MEF catalog. The project's module
 * holds two events, Start and Stop, added before the panel opens so that its list holds them. A
 * controller subclass runs the real Init, then builds the panel's event list and its hidden-target
 * navigation bar in place of the WPF list view. Tests select list items, wait for their row data,
 * run panel and row commands, then check the module's events and scripts, the selection and the
 * filter text; steps that end later are waited for with WaitUntil.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The events panel opened through its factory, with its real controller and the services, composed as the
    /// start composes them. The WPF list view cannot load here: the panel gets its event list as the controller would give it.
    /// </summary>
    public class EventsPanelTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly CompositionContainer _container;
        private readonly WorkbenchViewModel _workbench;
        private readonly EventComponentViewModel _panel;
        private readonly Event _start = new Event { Name = "Start" };
        private readonly Event _stop = new Event { Name = "Stop" };

        public EventsPanelTests()
        {
            // Added before the panel opens, because Init builds the event list from the module's
            // events at that moment.
            _project.Module.Events.Items.Add(_start);
            _project.Module.Events.Items.Add(_stop);
            // ControllerWithoutListView is the only IEventComponentController export here, so the
            // panel's factory gets it; DisableSilentRejection makes any unmet import throw.
            _container = new CompositionContainer(new TypeCatalog(typeof(ControllerWithoutListView), typeof(EventComponentFactory),
                typeof(EventsContextMenuProvider), typeof(EventService), typeof(ModelElementService), typeof(CopyPasteService),
                typeof(DefaultTaskManager), typeof(MenuFactory), typeof(RenameController), typeof(NavigationController)),
                CompositionOptions.DisableSilentRejection);
            _container.ComposeExportedValue<IDispatcher>(new ImmediateDispatcher());
            _workbench = new WorkbenchViewModel(_project.Context, _container.GetExportedValues<IDockablePartFactory>(), null);
            // The first panel of this kind; the open-in-new test expects a second one with
            // instance 2.
            _panel = (EventComponentViewModel)_workbench.OpenPart("studio_events_component");
        }

        public void Dispose()
        {
            _workbench.Dispose();
            _container.Dispose();
            _project.Dispose();
        }

        /// <summary>
        /// Single throws if the event is not listed, which makes a missing event fail at once.
        /// </summary>
        private VirtualEventListItem Item(IEvent evt) => _panel.VirtualEventList.Single(i => i.Event == evt);

        /// <summary>
        /// Setting SelectedItem and awaiting its data gives the row view model that the rename,
        /// group and parameter tests work on.
        /// </summary>
        private async Task<EventViewModel> Select(IEvent evt)
        {
            _panel.SelectedItem = Item(evt);
            return await _panel.SelectedItem.GetDataAsync();
        }

        /// <summary>
        /// Spins up to ten seconds and then asserts the condition itself, so a late change still
        /// fails with the final state.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10));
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
            // The awaited row is cached on the list item, so later reads of Data give the same
            // object.
            Assert.Same(row, _panel.SelectedItem.Data);
            Assert.Equal(RenameMode.LocalRename, row.RenameMode);
            // The filter text follows the selected event's name, here and after each rename below.
            Assert.Equal("Event1", _panel.FilterText);
            Assert.NotEmpty(row.ContextMenu);
        }

        [Fact]
        public async Task RenamingLocallyOrGloballyChangesTheNameAndAnInvalidNameIsRestored()
        {
            var machine = new CompoundState<Logic> { Name = "Main" };
            _project.Module.StateMachines.Add(machine);
            // A script that raises Start, to show which rename kind rewrites references.
            machine.SetScript("EnterAction", "raise(Start);");
            var row = await Select(_start);

            // The global rename mode replaces the symbol in scripts too, so committing "Go" also
            // rewrites the state's enter action.
            _panel.ActivateRenameGlobalCommand.Execute(null);
            Assert.Equal(RenameMode.GlobalReplaceRenameSymbol, row.RenameMode);
            row.EventName = "Go";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Go", _start.Name);
            Assert.False(row.IsRenaming);
            Assert.Equal("Go", _panel.FilterText);
            Assert.Equal("raise(Go);", machine.GetScript("EnterAction").Script);

            // The plain rename only changes the event, so the script keeps "Go".
            _panel.ActivateRenameCommand.Execute(null);
            row.EventName = "Begin";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Begin", _start.Name);
            Assert.Equal("raise(Go);", machine.GetScript("EnterAction").Script);

            _panel.ActivateRenameCommand.Execute(null);
            // "Stop" is already taken; the commit is refused and the row, the event and the filter
            // all return to "Begin".
            row.EventName = "Stop";
            row.CommitRenameCommand.Execute(null);
            Assert.Equal("Begin", _start.Name);
            Assert.Equal("Begin", row.EventName);
            Assert.Equal("Begin", _panel.FilterText);
        }

        [Fact]
        public async Task ChangingTheGroupAndAddingAParameterReachTheModel()
        {
            var group = new EventGroup { Name = "Input" };
            _project.Module.EventGroups.Items.Add(group);
            var row = await Select(_stop);
            // The row offers the module's own group collection, not a copy.
            Assert.Same(_project.Module.EventGroups.Items, row.EventGroups);

            row.SelectedEventGroup = group;
            Assert.Same(group, _stop.EventGroup);

            // The parameter commands hold a separator besides the type entries; the Float entry is
            // run with its own command parameter.
            Assert.Contains(MenuItemViewModel.Separator, row.CreateEventParameterCommands);
            var floatItem = row.CreateEventParameterCommands.Single(i => Equals(i.Header, "Float"));
            floatItem.Command.Execute(floatItem.CommandParameter);
            var parameter = Assert.Single(_stop.Parameters);
            // The first parameter is named Parameter1, and adding it expands the row, selects it
            // and starts editing it.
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

            // Deleting ends later, so both the removal and the selection of the remaining event
            // are waited for.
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

            // The pasted copy becomes the selected item once it exists; this wait is what shows
            // the paste has finished.
            WaitUntil(() => _panel.SelectedItem.Event != _start);
            // The copy is named Start1 and inserted right after its original, at index 1.
            Assert.Equal(new[] { "Start", "Start1", "Stop" }, _project.Module.Events.Items.Select(e => e.Name));
            Assert.Same(_project.Module.Events.Items[1], _panel.SelectedItem.Event);
        }

        [Fact]
        public async Task NavigationToAHiddenEventOffersToResetTheFilter()
        {
            var parameter = new EventParameter { Name = "speed" };
            _start.Parameters.Add(parameter);
            await Select(_stop);
            // "Sto" hides Start while Stop stays visible and selected.
            _panel.FilterText = "Sto";

            // Navigating to a parameter of the hidden Start leaves the selection on Stop and shows
            // the bar instead.
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(parameter));
            Assert.True(_panel.NavigateToFiltered.IsHidden);
            Assert.Same(_stop, _panel.SelectedItem.Event);

            // Resetting clears the filter to an empty string and then selects the event that was
            // navigated to.
            _panel.NavigateToFiltered.ResetFilterCommand.Execute(null);
            Assert.Equal(string.Empty, _panel.FilterText);
            Assert.Same(_start, _panel.SelectedItem.Event);
        }

        [Fact]
        public async Task OpenInNewOpensANewEventsPanelOnTheHiddenEvent()
        {
            await Select(_stop);
            _panel.FilterText = "Sto";
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(_start));

            // Opens a second events panel on the hidden event, which becomes the active part; the
            // first panel keeps Stop and hides its bar.
            _panel.NavigateToFiltered.OpenInNewCommand.Execute(null);

            var opened = Assert.IsType<EventComponentViewModel>(_workbench.ActivePart);
            Assert.Equal(new WorkbenchPartId("studio_events_component", 2), opened.PartId);
            Assert.Same(_start, opened.SelectedItem.Event);
            Assert.Same(_stop, _panel.SelectedItem.Event);
            Assert.False(_panel.NavigateToFiltered.IsHidden);
        }

        /// <summary>
        /// The real controller. Its Init sets the commands, then stops on Linux where it builds the WPF
        /// list view; this one then gives the panel the rest of what Init gives (ECC:284-288, 77-78),
        /// without the view, the bar calling the controller's own methods.
        /// </summary>
        [Export(typeof(IEventComponentController))]
        [PartCreationPolicy(CreationPolicy.NonShared)]
        internal class ControllerWithoutListView : EventComponentController, IEventComponentController
        {
            /// <summary>
            /// Copies of the constructor's services, used in Init to build the event list.
            /// </summary>
            private readonly IEventService _eventService;
            private readonly ITaskManager _taskManager;
            private readonly IDispatcher _dispatcher;
            private readonly IRenameController _renameController;

            [ImportingConstructor]
            public ControllerWithoutListView(IEventService eventService, IModelElementService modelElementService,
                ICopyPasteService copyPasteService, ITaskManager taskManager, IMenuFactory menuFactory, IDispatcher dispatcher,
                IRenameController renameController, INavigationController navigationController)
                : base(eventService, modelElementService, copyPasteService, taskManager, menuFactory, dispatcher, renameController,
                    navigationController)
            {
                _eventService = eventService;
                _taskManager = taskManager;
                _dispatcher = dispatcher;
                _renameController = renameController;
            }

            /// <summary>
            /// Hides the base Init; since the class lists IEventComponentController again, calls
            /// through that interface are mapped to this method rather than to the base one.
            /// </summary>
            public new void Init(EventComponentViewModel panel)
            {
                try
                {
                    // The base Init sets the panel's commands before it reaches the list view;
                    // only a FileNotFoundException from there is caught, and any other exception
                    // still fails the test.
                    base.Init(panel);
                }
                catch (FileNotFoundException)
                {
                    // PresentationFramework, for the list view.
                }

                // Builds the event list from the module's current events, with this controller and
                // the panel, as the panel expects after Init.
                panel.VirtualEventList = EventViewModelListBuilder.Create(panel.ProjectContext.Project.Model.Events.Items,
                    panel.ProjectContext, this, _taskManager, _eventService, panel, _dispatcher, _renameController);
                // Finds by reflection a non-public method of EventComponentController that takes a
                // model part and the panel, and invokes it on this controller for the given part;
                // the lookup is repeated on every call, and if no such method exists GetMethod
                // returns null and Invoke throws.
                Func<IModelPart, object> Call(string method) => part => typeof(EventComponentController)
                    .GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static,
                        new[] { typeof(IModelPart), typeof(EventComponentViewModel) })
                    .Invoke(this, new object[] { part, panel });
                // The hidden check casts the invoked result to bool; navigating and opening in a
                // new panel reuse the controller's methods, and resetting uses the panel's own
                // ResetFilter.
                panel.NavigateToFiltered = new NavigateToFilteredViewModel(part => (bool)Call("IsFiltered")(part),
                    part => Call("NavigateToModelPart")(part), panel.ResetFilter, part => Call("OpenInNew")(part));
            }
        }
    }
}
