/*
 * Composes every loadable type of the search assembly with core project, search, navigation and
 * preview services in a MEF container. It opens a project in a temporary folder and fills its
 * model with a view, a template, an animation configuration, a state machine, an event and data
 * items whose names the tests search for. A queued dispatcher plays the UI thread: dispatched work
 * runs only when Run pumps it, so each test decides when search batches are applied. Tests drive
 * the search box, the overlay and the controller, and check hits per category, selection,
 * previews, references and refresh. The workbench and container are disposed before the temporary
 * folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Search;
using Jaldanex.Guide.Studio.Search.Controller;
using Jaldanex.Guide.Studio.Search.ViewModels;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Tests.Support;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests.Search
{
    /// <summary>
    /// The search part composed over its own exports and the core's search, navigation and stand-in
    /// exports, on a model made here. Each category holds at most one hit: sorting two hits by name
    /// calls a Windows DLL.
    /// </summary>
    public class SearchTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so each test opens its own project.
        /// </summary>
        private readonly TemporaryDirectory _folder = new TemporaryDirectory(Path.Combine(Path.GetTempPath(), "search-" + Guid.NewGuid().ToString("N")));
        private readonly QueuedDispatcher _dispatcher = new QueuedDispatcher();
        private readonly RecordingWindowManager _windowManager = new RecordingWindowManager();
        private readonly CompositionContainer _container;
        private readonly IProjectContext _context;
        private readonly WorkbenchViewModel _workbench;
        private readonly SearchController _controller;
        private readonly View _home = new View { Name = "Home" };
        /// <summary>
        /// A "foo" search hits five parts: this button, FooState, FooEvent, FooItem and Idle's
        /// script, which calls FooBar; FooButton's hit shows that case is ignored.
        /// </summary>
        private readonly Widget _button = new Widget(BuiltInTypes.Button, "FooButton");
        private readonly WidgetTemplate _template = new WidgetTemplate { Name = "CardTemplate", Root = new Widget(BuiltInTypes.Container, "CardRoot") };
        private readonly CompoundState<Logic> _main = new CompoundState<Logic> { Name = "Main" };
        private readonly State<Logic> _fooState = new State<Logic> { Name = "FooState" };
        private readonly State<Logic> _idle = new State<Logic> { Name = "Idle" };
        private readonly Event _fooEvent = new Event { Name = "FooEvent" };
        /// <summary>
        /// The value 3 is what the data pool preview shows.
        /// </summary>
        private readonly DpItem _speed = new DpItem { Name = "Speed", Value = new ModelValue(BuiltInTypes.Int32, 3) };
        private readonly EntryAnimation _entry = new EntryAnimation();

        public SearchTests()
        {
            var searchTypes = LoadableTypes(typeof(SearchController).Assembly);
            // The search assembly's exports need these core exports, listed by type: project,
            // search, navigation, model path, thumbnail, state machine editor, value editor and
            // project elements.
            var catalog = new TypeCatalog(searchTypes.Concat(new[]
            {
                typeof(ProjectService), typeof(SearchService), typeof(NavigationController), typeof(ModelPathController),
                typeof(ThumbnailCache), typeof(StateMachineEditorFactoryService), typeof(Studio.Editor.Property.Editor.ValueEditorProvider),
                typeof(ProjectElementsFactory)
            }));
            _container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection);
            // Added before the project service is resolved, so that parts importing them compose.
            _container.ComposeExportedValue<IDispatcher>(_dispatcher);
            _container.ComposeExportedValue<IWindowManager>(_windowManager);
            // Opens a project in the empty temporary folder; its model is filled before the
            // workbench is built.
            _context = _container.GetExportedValue<IProjectService>().Open(_folder.Path);
            BuildModel((Studio.Model.Elements.Module)_context.Project.Model);
            // The third argument is the search launcher as a Lazy export.
            _workbench = new WorkbenchViewModel(_context, _container.GetExportedValues<IDockablePartFactory>(), _container.GetExport<ISearchLauncher>());
            _windowManager.MainWindow = _workbench;
            // Cast to the concrete controller to reach Overlay and CreatePreview.
            _controller = (SearchController)_container.GetExportedValue<ISearchController>();
        }

        public void Dispose()
        {
            _workbench.Dispose();
            _container.Dispose();
            _folder.Dispose();
        }

        private SearchOverlayViewModel Overlay => _controller.Overlay;

        private SearchBoxViewModel SearchBox => (SearchBoxViewModel)_workbench.SearchBox;

        /// <summary>
        /// Each addition gives a reference the reference test expects: Home contains FooButton,
        /// Card1 is an instance of CardTemplate, the configuration's source is Home, Main contains
        /// FooState and Idle's script uses Speed.
        /// </summary>
        private void BuildModel(Studio.Model.Elements.Module module)
        {
            _home.Widgets.Add(_button);
            _home.Widgets.Add(new WidgetTemplateInstance { Name = "Card1", Template = _template });
            module.Views.Add(_home);
            _template.Root.Widgets.Add(new Widget(BuiltInTypes.Text, "CardLabel"));
            module.Templates.Add(_template);
            var configuration = new ViewTransitionAnimationConfiguration { Source = _home };
            configuration.Animations.Add(_entry);
            module.ViewTransitionAnimationConfigurations.Add(configuration);
            _main.States.Add(_fooState);
            _main.States.Add(_idle);
            // The script contains both "Speed" and "FooBar", so it hits both a "foo" and a "speed"
            // search.
            _idle.SetScript("EnterAction", "Speed = 1; FooBar();");
            module.StateMachines.Add(_main);
            module.Events.Items.Add(_fooEvent);
            module.DataPool.Add(_speed);
            // FooItem has no value and serves only as a data pool hit.
            module.DataPool.Add(new DpItem { Name = "FooItem" });
        }

        /// <summary>
        /// Runs the action as on the UI thread: continuations at once (no synchronization context),
        /// then the dispatched actions in order.
        /// </summary>
        private void Run(Func<Task> action)
        {
            // With no context, awaits inside the action do not post back to this thread.
            SynchronizationContext.SetSynchronizationContext(null);
            var task = action();
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // PumpOne runs first on each turn, so the loop ends only once the queue is empty and
            // the task is done; work still queued when the task completes is run as well.
            while (_dispatcher.PumpOne() || !task.IsCompleted)
            {
                // A continuation may still run elsewhere and dispatch more.
                Assert.True(DateTime.UtcNow < deadline, "The action did not end.");
                Thread.Sleep(1);
            }

            // GetResult rethrows the task's exception unwrapped, or a TaskCanceledException if the
            // task was cancelled.
            task.GetAwaiter().GetResult();
        }

        private void Run(ICommand command)
        {
            // The command runs synchronously; the wrapper only pumps whatever the command
            // dispatched.
            Run(() =>
            {
                command.Execute(null);
                return Task.CompletedTask;
            });
        }

        private string[] Hits(SearchCategory category)
        {
            // Single throws if the overlay lacks the category.
            return Overlay.Categories.Single(c => c.Category == category).Results.Cast<SearchResultItemViewModel>().Select(r => r.Name).ToArray();
        }

        [Fact]
        public void TextSearchFromTheSearchBoxPutsEachHitInItsCategoryAndSelectsTheFirst()
        {
            var completed = new List<bool>();
            // Subscribed before the search, so it records only this search's outcome.
            _controller.SearchCompleted += (s, e) => completed.Add(e.HasSearchResult);
            SearchBox.Text = "foo";

            Run(SearchBox.SearchCommand);

            // The overlay is shown through the window manager.
            Assert.Same(Overlay, _windowManager.Overlay.Value.Overlay);
            Assert.True(Overlay.IsOpen);
            Assert.Equal(new[] { "FooButton" }, Hits(DefaultSearchCategories.Views));
            Assert.Equal(new[] { "Main.FooState" }, Hits(DefaultSearchCategories.States));
            Assert.Equal(new[] { "FooEvent" }, Hits(DefaultSearchCategories.Events));
            Assert.Equal(new[] { "FooItem" }, Hits(DefaultSearchCategories.Datapool));
            Assert.Equal(new[] { "Idle.EnterAction" }, Hits(DefaultSearchCategories.Scripts));
            // Five hits in five categories, one each.
            Assert.Equal(5, Overlay.ResultItemCount);
            // The hit of the first category, Views, is selected.
            Assert.Same(_button, Overlay.SelectedResult.Part);
            Assert.Equal(new[] { true }, completed);

            // The window manager clears every window's overlay when a dialog closes.
            _workbench.DeactivateOverlay();
            // A second search puts the same overlay back on the workbench.
            Run(SearchBox.SearchCommand);
            Assert.Same(Overlay, _workbench.Overlay);
        }

        [Fact]
        public void ASecondSearchCancelsTheFirstBeforeItsFirstBatchAndOnlyItsHitsRemain()
        {
            // Both searches start before anything is pumped, so no "foo" batch is applied; the
            // hits are those of "speed": the data item and Idle's script.
            Run(() => Task.WhenAll(_controller.Search("foo"), _controller.Search("speed")));

            Assert.Equal(new[] { "Speed" }, Hits(DefaultSearchCategories.Datapool));
            Assert.Equal(new[] { "Idle.EnterAction" }, Hits(DefaultSearchCategories.Scripts));
            Assert.Equal(2, Overlay.ResultItemCount);
            // No search is active once both tasks have ended.
            Assert.False(Overlay.IsSearchActive);
        }

        [Fact]
        public void SearchRequestReportsNoBatchAfterCancelAndStartEndsCancelled()
        {
            var batches = new List<IModelPart[]>();
            // Built directly on the queued dispatcher; "o" matches many parts, and each applied
            // batch is copied into the list.
            var request = new SearchRequest(new SearchService(), _context, "o", parts => batches.Add(parts.ToArray()), _dispatcher);

            SynchronizationContext.SetSynchronizationContext(null);
            var start = request.Start();
            // One pump applies one dispatched batch, and the cancel follows it.
            _dispatcher.PumpOne();
            var cancel = request.Cancel();
            // WhenAny completes when start does without rethrowing its cancellation, so Run pumps
            // until then without failing.
            Run(() => Task.WhenAny(start));

            // Only the batch pumped before Cancel was reported.
            Assert.Single(batches);
            Assert.True(start.IsCanceled);
            Assert.True(cancel.IsCanceled);
        }

        [Fact]
        public void ASearchWithoutHitsEndsEmpty()
        {
            var completed = new List<bool>();
            // A first "foo" search leaves a view preview of FooButton.
            Run(() => _controller.Search("foo"));
            var preview = (ViewPreviewViewModel)Overlay.Preview;
            // Subscribed after the first search, so only the second counts.
            _controller.SearchCompleted += (s, e) => completed.Add(e.HasSearchResult);

            Run(() => _controller.Search("nothing like this"));

            Assert.All(Overlay.Categories, c => Assert.False(c.HasResultItems));
            Assert.Equal(0, Overlay.ResultItemCount);
            Assert.Equal(new[] { false }, completed);
            Assert.Null(Overlay.SelectedResult);
            Assert.Null(Overlay.Preview);
            // Clearing the preview released the earlier thumbnail.
            Assert.True(preview.Thumbnail.IsReleased);
        }

        [Fact]
        public void ReferenceSearchListsThePartAndItsReferences()
        {
            (string, string)[] References(IModelPart part, SearchCategory category)
            {
                // Each call runs a reference search that replaces the earlier results; the
                // searched part is the only hit in its category and is selected.
                Run(() => _controller.ReferenceSearch(part));
                Assert.Single(Hits(category));
                Assert.Same(part, Overlay.SelectedResult.Part);
                // Returns each reference as its name and reference text.
                return Overlay.SelectedResult.References.Select(r => (r.Name, r.ReferenceType)).ToArray();
            }

            Assert.Equal(new[] { ("Home", "Contains FooButton") }, References(_button, DefaultSearchCategories.Views));
            Assert.Equal(new[] { ("Main", "Contains the state FooState") }, References(_fooState, DefaultSearchCategories.States));
            Assert.Equal(new[] { ("Home", "Card1 is an instance of CardTemplate") }, References(_template, DefaultSearchCategories.Templates));
            // The animation is taken before the rename; the reference text shows the entry's name
            // as it is when the search runs.
            var animation = _entry.Animation;
            _entry.Name = "FadeIn";
            Assert.Equal(new[] { ("Home", "Animates FadeIn") }, References(animation, DefaultSearchCategories.Vtas));
            Assert.Equal(new[] { ("Idle.EnterAction", "Script uses the data item Speed") }, References(_speed, DefaultSearchCategories.Datapool));
            // Only the last reference search's single hit remains.
            Assert.Equal(1, Overlay.ResultItemCount);
        }

        [Fact]
        public void NextAndPreviousSkipHiddenCategoriesAndReferenceSearchShowsItsCategoryAgain()
        {
            Run(() => _controller.Search("foo"));
            // Filters share the categories' order, so the States filter sits at the same index.
            var states = Overlay.Filters[Overlay.Categories.IndexOf(Overlay.Categories.Single(c => c.Category == DefaultSearchCategories.States))];

            // From FooButton, Next moves to the next category's hit, FooState.
            SearchBox.SelectNextCommand.Execute(null);
            Assert.Same(_fooState, Overlay.SelectedResult.Part);
            // Unchecks the States filter and runs its command, hiding the category.
            states.IsChecked = false;
            states.Command.Execute(null);
            // Previous and Next now skip States: back to FooButton, then on to FooEvent.
            SearchBox.SelectPreviousCommand.Execute(null);
            Assert.Same(_button, Overlay.SelectedResult.Part);
            SearchBox.SelectNextCommand.Execute(null);
            Assert.Same(_fooEvent, Overlay.SelectedResult.Part);
            // The header now offers to show the hidden category.
            Assert.Equal("Show states", states.Header);
            var datapool = Overlay.Categories.Single(c => c.Category == DefaultSearchCategories.Datapool);
            // Selects the Datapool category itself; Next then selects its hit.
            Overlay.SelectResultCommand.Execute(datapool);
            SearchBox.SelectNextCommand.Execute(null);
            Assert.Equal("FooItem", Overlay.SelectedResult.Name);
            // After the category is selected again, Previous leaves it selected.
            Overlay.SelectResultCommand.Execute(datapool);
            SearchBox.SelectPreviousCommand.Execute(null);
            Assert.True(datapool.IsSelected);

            // A reference search on a part of a hidden category checks that filter again and
            // selects the part.
            Run(() => _controller.ReferenceSearch(_fooState));

            Assert.True(states.IsChecked);
            Assert.Same(_fooState, Overlay.SelectedResult.Part);
        }

        [Fact]
        public void JumpOpensTheProjectPartWithTheResultSelected()
        {
            Run(() => _controller.Search("foo"));

            // Jump selects the result in the workbench and activates the project elements part on
            // it.
            SearchBox.JumpCommand.Execute(null);

            Assert.Equal(new IModelPart[] { _button }, _workbench.Selection);
            // The element path joins the view and widget names with "/".
            Assert.Equal("Home/FooButton", ((ProjectElementsViewModel)_workbench.ActivePart).SelectedElement.Path);
        }

        [Fact]
        public void RefreshIsEnabledOnlyAfterTheModelChangedAndRepeatsTheSearch()
        {
            Run(() => _controller.Search("foo"));
            var refresh = Overlay.RefreshOverlayCommand;
            // Disabled right after a search, while the model is unchanged.
            Assert.False(refresh.CanExecute(null));
            var raised = 0;
            refresh.CanExecuteChanged += (s, e) => raised++;

            // A rename through the project context counts as a model change; it enables refresh
            // and raises CanExecuteChanged.
            Run(() => _context.Execute(s => _fooEvent.Name = "Renamed"));

            Assert.True(refresh.CanExecute(null));
            Assert.True(raised > 0);
            // Refresh repeats "foo", which the renamed event no longer matches.
            Run(refresh);
            Assert.Empty(Hits(DefaultSearchCategories.Events));
            // Refreshing disables the command again until the next change.
            Assert.False(refresh.CanExecute(null));

            // Refreshing a reference search whose part was removed gives no hit.
            Run(() => _controller.ReferenceSearch(_fooEvent));
            Run(() => _context.Execute(s => _fooEvent.Remove()));
            Run(refresh);
            Assert.Empty(Hits(DefaultSearchCategories.Events));
        }

        [Fact]
        public void AViewWidgetGivesAViewPreviewWhichIsDisposedWhenTheNextIsShown()
        {
            Run(() => _controller.Search("foo"));

            // The first hit, FooButton, gives a view preview.
            var preview = Assert.IsType<ViewPreviewViewModel>(Overlay.Preview);
            Assert.Equal(new[] { "Home", "FooButton" }, preview.BreadCrumb.Items.Select(i => i.Name));
            // The thumbnail shows the whole view holding the button, not the button alone.
            Assert.Same(_home, preview.Thumbnail.Widget);
            Assert.StartsWith("FooButton : ", preview.HeaderText);

            // Moving on to FooState releases the earlier thumbnail and shows a state preview.
            SearchBox.SelectNextCommand.Execute(null);

            Assert.True(preview.Thumbnail.IsReleased);
            Assert.IsType<StatePreviewViewModel>(Overlay.Preview);
        }

        [Fact]
        public void EachPartGetsThePreviewOfItsFactory()
        {
            // CreatePreview takes any part, whether or not it was a hit.
            ISearchPreviewViewModel Preview(IModelPart part) => _controller.CreatePreview(_context, part);

            // A widget inside a template gets a view preview whose thumbnail is an instance of
            // that template.
            var template = Assert.IsType<ViewPreviewViewModel>(Preview(_template.Root.Widgets[0]));
            Assert.Same(_template, ((IWidgetTemplateInstance)template.Thumbnail.Widget).Template);
            // An animation's preview shows its configuration's source view.
            Assert.Same(_home, Assert.IsType<ViewPreviewViewModel>(Preview(_entry.Animation)).Thumbnail.Widget);
            // A state shows its machine's editor with that state selected.
            var editor = (StateMachineEditorViewModel)Assert.IsType<StatePreviewViewModel>(Preview(_fooState)).Editor;
            Assert.Same(_main, editor.CompoundState);
            Assert.Same(_fooState, editor.SelectedState);
            Assert.Equal("FooEvent", Assert.IsType<EventPreviewViewModel>(Preview(_fooEvent)).Name);
            // The data item value is shown as text; for a reference, it is the target's name.
            Assert.Equal("3", Assert.IsType<DatapoolPreviewViewModel>(Preview(_speed)).Value);
            // Not added to the model; the preview needs only the item.
            var link = new DpItem { Name = "Link", Value = new ModelValue(BuiltInTypes.Reference, _home) };
            Assert.Equal("Home", Assert.IsType<DatapoolPreviewViewModel>(Preview(link)).Value);
            // The module itself gets the shared NoPreviewViewModel instance.
            Assert.Same(NoPreviewViewModel.Instance, Preview(_context.Project.Model));
        }

        [Fact]
        public void AScriptOfAPropertySortsBeforeAScriptOfADataItem()
        {
            // Adds a scripted value with a Read script to the given list and returns it.
            ScriptedValue Scripted(IList<IModelElement> scripts)
            {
                var value = new ScriptedValue();
                value.SetScript("Read", "return 1;");
                scripts.Add(value);
                return value;
            }

            // Sets the text property so that FindProperty finds it and its script list.
            _button.SetPropertyValue("text", new ModelValue(BuiltInTypes.String, "Go"));
            var property = Scripted(_button.FindProperty("text").Scripts);
            var item = Scripted(_speed.Scripts);
            // A hit located at position 0 of the value's Read script.
            SearchResultItemViewModel Hit(ScriptedValue value) => new SearchResultItemViewModel { Part = new TextLocationPart(value.Read, 0) };

            var comparer = Overlay.Categories.Single(c => c.Category == DefaultSearchCategories.Scripts).Comparer;
            // Checked in both argument orders: the property's script always sorts first.
            Assert.True(comparer.Compare(Hit(item), Hit(property)) > 0);
            Assert.True(comparer.Compare(Hit(property), Hit(item)) < 0);
        }

        [Fact]
        public void ATransitionPreviewFollowsTheTransitionUntilDisposed()
        {
            // A second event to switch the transition to.
            var go = new Event { Name = "Go" };
            // Added to Idle's outgoing transitions, but the preview is created directly.
            var transition = new Transition<Logic> { Event = _fooEvent };
            _idle.OutgoingTransitions.Add(transition);

            var preview = Assert.IsType<TransitionPreviewViewModel>(_controller.CreatePreview(_context, transition));
            Assert.Same(_fooEvent, preview.Event);
            // The preview reflects event and script changes made after it was created.
            transition.Event = go;
            transition.SetScript("Action", "Speed = 2;");
            Assert.Same(go, preview.Event);
            Assert.Equal("Speed = 2;", preview.Action);

            // After Dispose, the preview keeps its last values and stops following changes.
            preview.Dispose();
            transition.Event = _fooEvent;
            Assert.Same(go, preview.Event);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                // GetTypes throws when some types fail to load; the exception's Types array holds
                // null in their places.
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // The XAML view types need WPF, which the tests do not load.
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// Runs the dispatched actions when the test pumps, in order, as the UI thread would.
        /// </summary>
        private class QueuedDispatcher : IDispatcher
        {
            /// <summary>
            /// Each action is paired with the completion source that its InvokeAsync task waits on;
            /// the queue is concurrent because continuations on other threads may dispatch while
            /// the test pumps.
            /// </summary>
            private readonly ConcurrentQueue<(Action Action, TaskCompletionSource<bool> Done)> _queue = new ConcurrentQueue<(Action, TaskCompletionSource<bool>)>();

            /// <summary>
            /// The returned task completes only after a pump has run the action.
            /// </summary>
            public Task InvokeAsync(Action action)
            {
                var done = new TaskCompletionSource<bool>();
                _queue.Enqueue((action, done));
                return done.Task;
            }

            public bool PumpOne()
            {
                // False when nothing is queued, which lets Run stop once the task is done.
                if (!_queue.TryDequeue(out var item))
                {
                    return false;
                }

                item.Action();
                // Completing the source may run continuations awaiting the task right here, on the
                // pumping thread.
                item.Done.SetResult(true);
                return true;
            }
        }
    }
}
