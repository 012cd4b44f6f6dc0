using System.ComponentModel;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Event
{
    /// <summary>
    /// An event of the module; raises PropertyChanged when its name or group changes.
    /// </summary>
    public interface IEvent : INamedModelElement, INotifyPropertyChanged
    {
        /// <summary>
        /// The group the event belongs to, or null.
        /// </summary>
        IEventGroup EventGroup { get; set; }

        /// <summary>
        /// The event's parameters; the collection notifies its changes.
        /// </summary>
        ModelCollection<IEventParameter> Parameters { get; }
    }

    /// <summary>
    /// A group of events.
    /// </summary>
    public interface IEventGroup : INamedModelElement
    {
    }

    /// <summary>
    /// A parameter of an event.
    /// </summary>
    public interface IEventParameter : INamedModelElement
    {
        /// <summary>
        /// The name of the parameter's type.
        /// </summary>
        string TypeName { get; set; }
    }

    /// <summary>
    /// The event element.
    /// </summary>
    public class Event : ModelElement, IEvent
    {
        /// <summary>
        /// Creates an event without parameters.
        /// </summary>
        public Event()
        {
            Parameters = CreateCollection<IEventParameter>(nameof(Parameters));
        }

        /// <inheritdoc />
        public IEventGroup EventGroup
        {
            get { return GetValue("group") as IEventGroup; }
            set { SetValue("group", value); }
        }

        /// <inheritdoc />
        public ModelCollection<IEventParameter> Parameters { get; }

        /// <summary>
        /// Tells a change of the stored group under <see cref="EventGroup"/>.
        /// </summary>
        protected internal override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName == "group" ? nameof(EventGroup) : propertyName);
        }
    }

    /// <summary>
    /// The event group element.
    /// </summary>
    public class EventGroup : ModelElement, IEventGroup
    {
    }

    /// <summary>
    /// The event parameter element; its type name is the parameter's type.
    /// </summary>
    public class EventParameter : ModelElement, IEventParameter
    {
        /// <inheritdoc />
        protected override string DefaultTypeName => BuiltInTypes.Int32;
    }
}
