using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Creates the events panels. NonShared gives every dockable part its own factory instance from MEF.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class EventComponentFactory : DockablePartFactoryBase
    {
        private readonly IEventComponentController _controller;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// The panel's entry in the menu.
        /// </summary>
        public override string Title
        {
            get { return Resources.EventComponent_MenuEntry; }
        }

        /// <summary>
        /// Creates the factory of the "studio_events_component" parts.
        /// </summary>
        [ImportingConstructor]
        public EventComponentFactory(IEventComponentController controller, IDispatcher dispatcher)
            : base("studio_events_component")
        {
            _controller = controller;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// The panel shows any part inside an event.
        /// </summary>
        public override bool CanShow(IModelPart part)
        {
            return part?.GetNearest<IEvent>() != null;
        }

        /// <summary>
        /// Builds a panel and lets the controller fill it.
        /// </summary>
        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            EventComponentViewModel viewModel = new EventComponentViewModel(contentId, workbench, _controller, _dispatcher);
            _controller.Init(viewModel);
            return viewModel;
        }
    }
}
