using System.Collections.Generic;

using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Builds the panel's event list, whose rows are made on demand.
    /// </summary>
    internal static class EventViewModelListBuilder
    {
        /// <summary>
        /// Creates the list over <paramref name="events"/>; each row is built once, when first
        /// needed, and filled by <paramref name="controller"/>.
        /// </summary>
        public static VirtualEventList Create(IList<IEvent> events, IProjectContext projectContext,
            IEventComponentController controller, ITaskManager taskManager, IEventService eventService,
            EventComponentViewModel componentViewModel, IDispatcher dispatcher, IRenameController renameController)
        {
            return new VirtualEventList(events, evt =>
            {
                EventViewModel row = new EventViewModel(evt, projectContext, renameController) { Parent = componentViewModel };
                controller.Init(row, componentViewModel);
                return row;
            }, dispatcher);
        }
    }
}
