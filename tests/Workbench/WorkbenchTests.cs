/*
 * Tests the workbench view model and the navigation controller together. They are composed from a
 * MEF catalog holding the real NavigationController and two test part factories. Each test builds
 * a fresh project fixture with one event, a container and a workbench fed with the exported part
 * factories, and Dispose tears these down in reverse order. Parts are TestPart instances that
 * record every selection delivered to them and publish through their own producer. Tests can
 * therefore check who received what, from which source and how often.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Tests.Support;
using Xunit;

namespace Jaldanex.Guide.Tests.Workbench
{
    /// <summary>
    /// The workbench and its navigation, composed over test parts as the start composes the parts.
    /// </summary>
    public class WorkbenchTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly CompositionContainer _container;
        private readonly WorkbenchViewModel _workbench;
        private readonly INavigationController _navigation;
        private readonly Event _event = new Event { Name = "Start" };

        public WorkbenchTests()
        {
            // DisableSilentRejection makes a part whose imports can't be met fail composition with
            // an error, rather than drop out of the exports unnoticed.
            _container = new CompositionContainer(new TypeCatalog(typeof(NavigationController),
                typeof(EventPartFactory), typeof(OtherPartFactory)), CompositionOptions.DisableSilentRejection);
            // The event is added before the workbench is built, so every test starts with it in
            // the module's events.
            _project.Module.Events.Items.Add(_event);
            _workbench = new WorkbenchViewModel(_project.Context, _container.GetExportedValues<IDockablePartFactory>(), null);
            _navigation = _container.GetExportedValue<INavigationController>();
        }

        public void Dispose()
        {
            // The workbench is disposed before the container that created its factories and before
            // the project that its context comes from.
            _workbench.Dispose();
            _container.Dispose();
            _project.Dispose();
        }

        [Fact]
        public void OpenPartCreatesThePartThroughItsFactoryAndMakesItActive()
        {
            var first = _workbench.OpenPart("test_events");
            // Opening the same factory id again creates another part, numbered 2, rather than
            // reusing the first.
            var second = _workbench.OpenPart("test_events");

            Assert.IsType<TestPart>(first);
            Assert.Equal(new WorkbenchPartId("test_events", 2), second.PartId);
            Assert.Same(_workbench, second.Parent);
            Assert.Same(second, _workbench.ActivePart);
            Assert.Equal(new[] { first, second }, _workbench.Parts);
            Assert.Throws<InvalidOperationException>(() => _workbench.OpenPart("unknown"));

            // Closing the active part makes the remaining first part active and disposes the
            // closed one.
            _workbench.ClosePart(second);
            Assert.Same(first, _workbench.ActivePart);
            Assert.True(((TestPart)second).IsDisposed);
        }

        [Fact]
        public void JumpToOpensTheShowingPartAndPublishesTheElementToTheConsumers()
        {
            var other = (TestPart)_workbench.OpenPart("test_other");

            Assert.True(_navigation.CanJumpTo(_event));
            // The events factory's CanShow accepts the event. Neither factory accepts the
            // project's model, so no jump to it is possible.
            Assert.False(_navigation.CanJumpTo(_workbench.ProjectContext.Project.Model));
            // Only the other part is open here, so the jump has to open a test_events part, which
            // then becomes active.
            _navigation.JumpTo(_event, _workbench);

            var events = (TestPart)_workbench.ActivePart;
            Assert.Equal("test_events", events.PartId.FactoryId);
            // The already open other part gets the element exactly once as a published selection.
            // The events part's last delivery comes from the Navigation source.
            Assert.Equal(new IModelPart[] { _event }, other.Received.Single().Item2);
            Assert.Equal(DefaultSelectionSources.Navigation, events.Received.Last().Item1);
            Assert.Equal(new IModelPart[] { _event }, _workbench.Selection);
        }

        [Fact]
        public void APublishedSelectionReachesTheOtherPartsOnceWithoutEchoes()
        {
            var events = (TestPart)_workbench.OpenPart("test_events");
            var other = (TestPart)_workbench.OpenPart("test_other");
            // The other part answers every selection with one of its own: that answer must not come back.
            other.Answer = ModelSelection.Empty;

            // The publication must reach the other part once, with the events producer as its
            // source. It must never come back to its publisher, and the workbench selection must
            // stay the event.
            events.Producer.Selection = ModelSelection.FromParts(_event);

            Assert.Empty(events.Received);
            Assert.Equal(events.Producer.Source, other.Received.Single().Item1);
            Assert.Equal(new IModelPart[] { _event }, _workbench.Selection);
        }

        [Fact]
        public void OpenInNewOpensAnotherPartOfTheIdShowingTheElement()
        {
            var first = _workbench.OpenPart("test_events");

            // OpenInNew creates a second part even though a test_events part is already open, and
            // only the new part is given the event.
            _navigation.OpenInNew(_event, "test_events", _workbench);

            var opened = (TestPart)_workbench.ActivePart;
            Assert.NotSame(first, opened);
            Assert.Equal(new WorkbenchPartId("test_events", 2), opened.PartId);
            Assert.Equal(new IModelPart[] { _event }, opened.Received.Single().Item2);
            Assert.Empty(((TestPart)first).Received);
        }

        /// <summary>
        /// A part that records the selections it receives and publishes through its own producer.
        /// </summary>
        public class TestPart : DockablePartViewModelBase, ISelectionConsumer
        {
            public TestPart(WorkbenchPartId partId) : base(partId)
            {
                // The part id's text names the selection source, so each part publishes under its
                // own source.
                Producer = new SelectionProducer(new SelectionSource(partId.ToString()));
                // The producer and the part itself are registered as the part's services, which is
                // how these tests expect the workbench to publish from the part and deliver to it.
                RegisterService<ISelectionProducer>(Producer);
                RegisterService<ISelectionConsumer>(this);
            }

            public SelectionProducer Producer { get; }

            /// <summary>
            /// When set, every received selection is answered by publishing this value. A test can
            /// thus publish while a delivery is still in progress.
            /// </summary>
            public ModelSelection Answer { get; set; }

            public List<Tuple<SelectionSource, ModelSelection>> Received { get; } = new List<Tuple<SelectionSource, ModelSelection>>();

            public bool IsDisposed { get; private set; }

            public void UpdateSelection(SelectionSource source, ModelSelection selection)
            {
                // The selection is recorded before answering, so Received holds the incoming
                // selection even if the answer triggers further deliveries.
                Received.Add(Tuple.Create(source, selection));
                if (Answer != null)
                {
                    Producer.Selection = Answer;
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The flag is set before the base runs, so the close test can see that the part
                // was disposed.
                IsDisposed = true;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// NonShared gives each request for the exports its own factory instance.
        /// </summary>
        [Export(typeof(IDockablePartFactory))]
        [PartCreationPolicy(CreationPolicy.NonShared)]
        public class EventPartFactory : DockablePartFactoryBase
        {
            /// <summary>
            /// The constructor's import means this factory can only be composed when the catalog
            /// supplies an INavigationController. With silent rejection off, a missing one is an
            /// error.
            /// </summary>
            [ImportingConstructor]
            public EventPartFactory(INavigationController navigationController) : base("test_events")
            {
            }

            public override string Title => "Events";

            /// <summary>
            /// A part is accepted whenever GetNearest finds an IEvent for it, which is what makes
            /// the test event a valid jump target.
            /// </summary>
            public override bool CanShow(IModelPart part) => part.GetNearest<IEvent>() != null;

            protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
            {
                return new TestPart(contentId);
            }
        }

        [Export(typeof(IDockablePartFactory))]
        [PartCreationPolicy(CreationPolicy.NonShared)]
        public class OtherPartFactory : DockablePartFactoryBase
        {
            public OtherPartFactory() : base("test_other")
            {
            }

            public override string Title => "Other";

            protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
            {
                return new TestPart(contentId);
            }
        }
    }
}
