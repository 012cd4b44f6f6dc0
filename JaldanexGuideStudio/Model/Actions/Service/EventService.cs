using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>
    /// Changes the events of a module; every call runs inside a write session.
    /// </summary>
    public interface IEventService
    {
        /// <summary>
        /// Adds an event with a name no other event of <paramref name="module"/> has, and returns it.
        /// </summary>
        IEvent CreateEvent(IWriteSession session, IProjectContext projectContext, IModule module);

        /// <summary>
        /// Adds a parameter of <paramref name="type"/> to <paramref name="evt"/>, with a name no other
        /// parameter of it has, and returns it.
        /// </summary>
        IEventParameter AddParameter(IWriteSession session, IEvent evt, IType type);

        /// <summary>
        /// Puts <paramref name="evt"/> into <paramref name="eventGroup"/> (null: no group).
        /// </summary>
        void SetEventGroup(IWriteSession session, IEvent evt, IEventGroup eventGroup);
    }

    /// <summary>
    /// The program's <see cref="IEventService"/>.
    /// </summary>
    [Export(typeof(IEventService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EventService : IEventService
    {
        /// <inheritdoc />
        public IEvent CreateEvent(IWriteSession session, IProjectContext projectContext, IModule module)
        {
            var evt = new Event { Name = ElementNames.GetFreeName("Event", module.Events.Items.Select(e => e.Name)) };
            module.Events.Items.Add(evt);
            return evt;
        }

        /// <inheritdoc />
        public IEventParameter AddParameter(IWriteSession session, IEvent evt, IType type)
        {
            var parameter = new EventParameter { Name = ElementNames.GetFreeName("Parameter", evt.Parameters.Select(p => p.Name)), TypeName = type.DefaultName };
            evt.Parameters.Add(parameter);
            return parameter;
        }

        /// <inheritdoc />
        public void SetEventGroup(IWriteSession session, IEvent evt, IEventGroup eventGroup)
        {
            evt.EventGroup = eventGroup;
        }
    }
}
