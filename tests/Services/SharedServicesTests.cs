/*
 * Tests the shared model services against a real temporary project. A MEF container built from
 * four exported types supplies the delete, copy-paste and rename services, and a ProjectFixture
 * supplies the open project context. Each test gets a fresh instance, so the constructor seeds the
 * model with two events, Start then Stop, and Dispose releases the container and then the project
 * folder. Model changes run through the context's Execute, either queued or inside a transaction,
 * and the tests check results both in memory and in the saved project file. The last two tests
 * cover the order and failure handling of queued actions, and the text filter helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Tests.Support;
using Xunit;

namespace Jaldanex.Guide.Tests.Services
{
    /// <summary>
    /// Delete, copy and paste, rename and filtering, composed from the exports as the program composes them.
    /// </summary>
    public class SharedServicesTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly CompositionContainer _container;
        private readonly IProjectContext _context;
        private readonly Event _start = new Event { Name = "Start" };
        private readonly Event _stop = new Event { Name = "Stop" };

        public SharedServicesTests()
        {
            // DisableSilentRejection makes a missing or broken import throw at GetExportedValue
            // instead of quietly leaving the export out, so a composition problem fails the test
            // and shows its cause.
            _container = new CompositionContainer(new TypeCatalog(typeof(ModelElementService),
                typeof(CopyPasteService), typeof(RenameController), typeof(DefaultTaskManager)),
                CompositionOptions.DisableSilentRejection);
            _context = _project.Context;
            // Start is added first, so it sits at index 0; the delete test relies on that index
            // and the paste test on the order Start, Stop.
            _context.Project.Model.Events.Items.Add(_start);
            _context.Project.Model.Events.Items.Add(_stop);
        }

        private IList<IEvent> Events => _context.Project.Model.Events.Items;

        public void Dispose()
        {
            _container.Dispose();
            _project.Dispose();
        }

        [Fact(Timeout = 10000)]
        public async Task DeleteRemovesTheElementAndTheFollowedCollectionNotifies()
        {
            var changes = new List<NotifyCollectionChangedEventArgs>();
            // The handler is attached before the delete so that the Remove notification is
            // captured; the assertions below expect exactly one notification.
            _context.Project.Model.Events.Items.CollectionChanged += (sender, e) => changes.Add(e);
            var service = _container.GetExportedValue<IModelElementService>();

            // Awaiting the queued delete means the removal, its notification and the write to the
            // project file have all finished before the checks run.
            await _context.Execute(session => service.DeleteElements(session, _context, _start), ExecutionMode.Queued);

            Assert.Equal(new IEvent[] { _stop }, Events);
            Assert.Null(_start.Parent);
            Assert.Equal(NotifyCollectionChangedAction.Remove, changes.Single().Action);
            Assert.Equal(0, changes.Single().OldStartingIndex);
            Assert.Same(_start, changes.Single().OldItems[0]);
            // Reading the file shows the deletion was committed to disk, not only removed from the
            // in-memory collection.
            Assert.DoesNotContain("Start", File.ReadAllText(_project.FilePath));
        }

        [Fact(Timeout = 10000)]
        public async Task PasteAddsACopyBesideTheTargetUnderAFreeName()
        {
            var service = _container.GetExportedValue<ICopyPasteService>();
            _start.Parameters.Add(new EventParameter { Name = "speed" });
            var target = new PasteContext { TargetElement = _start, ProjectContext = _context };
            // Nothing has been copied yet, so paste is not offered.
            Assert.False(service.CanPaste(target));

            // The last argument decides how a failure surfaces; the queued-actions test below
            // shows that true keeps a thrown exception from faulting the task.
            await new DelegateAction(() => service.Copy(_context, _start), "copy", default, true).ExecuteQueued();
            // Renaming the original to Start1 frees the name Start, so the first paste keeps the
            // copied name; the second paste then finds Start and Start1 both taken and gets
            // Start2.
            _start.Name = "Start1";
            // Paste runs inside a transaction, returns the new element and places it directly
            // after the target.
            var pasted = await _context.Execute((session, transaction) => service.Paste(transaction, target));

            var copy = Assert.IsType<Event>(pasted);
            Assert.Equal(new IEvent[] { _start, copy, _stop }, Events);
            Assert.Equal("Start", copy.Name);
            Assert.Equal("speed", copy.Parameters.Single().Name);
            // The parameter is a separate object, so the copy does not share the original's
            // parameters.
            Assert.NotSame(_start.Parameters.Single(), copy.Parameters.Single());
            var second = await _context.Execute((session, transaction) => service.Paste(transaction, target));
            Assert.Equal("Start2", ((INamedModelElement)second).Name);
            // A datapool item is not accepted as a paste target for the copied event.
            Assert.False(service.CanPaste(new PasteContext { TargetElement = new DpItem(), ProjectContext = _context }));
        }

        [Fact]
        public async Task GlobalRenameAlsoReplacesTheOldNameInScripts()
        {
            var controller = _container.GetExportedValue<IRenameController>();
            var machine = new CompoundState<Logic> { Name = "Main" };
            _context.Project.Model.StateMachines.Add(machine);
            // The script names Start as a whole word and also StartLater, which only begins with
            // it; a later assertion shows that only the whole-word use is replaced.
            machine.SetScript("EnterAction", "raise(Start); raise(StartLater);");
            var errors = 0;
            var updates = 0;

            // Renaming to Stop collides with the existing event and renaming to 2nd is rejected;
            // each call fires the error callback and leaves the name unchanged, which gives two
            // errors.
            await controller.RenameAsync(_context, Events, _start, _start, "Stop", RenameMode.GlobalRename,
                () => errors++, () => updates++);
            await controller.RenameAsync(_context, Events, _start, _start, "2nd", RenameMode.LocalRename,
                () => errors++, () => updates++);
            Assert.Equal(2, errors);
            Assert.Equal("Start", _start.Name);

            // This mode renames the event and also rewrites its uses in scripts.
            await controller.RenameAsync(_context, Events, _start, _start, "Begin", RenameMode.GlobalReplaceRenameSymbol,
                () => errors++, () => updates++);
            Assert.Equal("Begin", _start.Name);
            Assert.Equal("raise(Begin); raise(StartLater);", machine.EnterAction.Script);

            // The local rename of Stop leaves the script unchanged.
            await controller.RenameAsync(_context, Events, _stop, _stop, "Halt", RenameMode.LocalRename,
                () => errors++, () => updates++);
            Assert.Equal("raise(Begin); raise(StartLater);", machine.EnterAction.Script);
            // Only the two successful renames, to Begin and to Halt, fire the update callback.
            Assert.Equal(2, updates);
            Assert.Contains("Halt", File.ReadAllText(_project.FilePath));
        }

        [Fact(Timeout = 10000)]
        public async Task QueuedActionsRunInOrderAndReportedFailuresDoNotEndTheTask()
        {
            var order = new List<string>();
            // The actions are started without awaiting, so the order list records the order in
            // which the queue runs them, not the order of the awaits.
            var first = _context.Execute(session => order.Add("delete"), ExecutionMode.Queued);
            var copy = new DelegateAction(() => order.Add("copy"), "copy", default, true).ExecuteQueued();
            // The token is already cancelled, so the queued action ends as cancelled without
            // running its delegate and never is not recorded.
            var cancelled = new DelegateAction(() => order.Add("never"), "cancelled", new CancellationToken(true), true);
            await Assert.ThrowsAnyAsync<OperationCanceledException>(cancelled.ExecuteQueued);
            // With true as its last argument, the failing action's exception is reported rather
            // than faulting its task, so WhenAll completes.
            await Task.WhenAll(first, copy,
                new DelegateAction(() => throw new InvalidOperationException(), "failing", default, true).ExecuteQueued());

            Assert.Equal(new[] { "delete", "copy" }, order);
            // With false, the same exception faults the returned task.
            await Assert.ThrowsAsync<InvalidOperationException>(() =>
                new DelegateAction(() => throw new InvalidOperationException(), "failing", default, false).ExecuteQueued());
        }

        [Fact]
        public void FilterPassesContainedTextIgnoringCaseAndHighlightsEachMatch()
        {
            // Surrounding spaces are ignored, so the search text is st, and matching ignores case;
            // FIRST passes through its ST.
            var query = new FilterQuery(" st ");

            Assert.True(FilterUtils.Filter("FIRST", query));
            // Stop does not contain x, so the event is filtered out.
            Assert.False(_stop.Filter(new FilterQuery("x")));
            // An empty query lets the text through.
            Assert.True(FilterUtils.Filter("anything", new FilterQuery(string.Empty)));
            // StartStop splits into alternating runs: the two St matches are flagged IsMatch, and
            // the unmatched art and op after them are not.
            var parts = FilterUtils.HighlightFilter("StartStop", query);
            Assert.Equal(new[] { "St", "art", "St", "op" }, parts.Select(p => p.Text));
            Assert.Equal(new[] { true, false, true, false }, parts.Select(p => p.IsMatch));
        }
    }
}
