using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Profile;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// The model of a project: its views, templates, events, data pool, state machines and animations.
    /// </summary>
    public interface IModule : INamedModelElement
    {
        /// <summary>
        /// The events.
        /// </summary>
        ElementGroup<IEvent> Events { get; }

        /// <summary>
        /// The event groups.
        /// </summary>
        ElementGroup<IEventGroup> EventGroups { get; }

        /// <summary>
        /// The view transition animation configurations, one per animated widget or template.
        /// </summary>
        ModelCollection<IViewTransitionAnimationConfiguration> ViewTransitionAnimationConfigurations { get; }

        /// <summary>
        /// The views.
        /// </summary>
        ModelCollection<IView> Views { get; }

        /// <summary>
        /// The widget templates.
        /// </summary>
        ModelCollection<IWidgetTemplate> Templates { get; }

        /// <summary>
        /// The data pool items.
        /// </summary>
        ModelCollection<IDpItem> DataPool { get; }

        /// <summary>
        /// The state machines.
        /// </summary>
        ModelCollection<ICompoundState> StateMachines { get; }
    }

    /// <summary>
    /// The module element: the root of a project's model.
    /// </summary>
    public class Module : ModelElement, IModule
    {
        /// <summary>
        /// Creates an empty module.
        /// </summary>
        public Module()
        {
            Events = new ElementGroup<IEvent>(CreateCollection<IEvent>(nameof(Events)));
            EventGroups = new ElementGroup<IEventGroup>(CreateCollection<IEventGroup>(nameof(EventGroups)));
            ViewTransitionAnimationConfigurations = CreateCollection<IViewTransitionAnimationConfiguration>(nameof(ViewTransitionAnimationConfigurations));
            Views = CreateCollection<IView>(nameof(Views));
            Templates = CreateCollection<IWidgetTemplate>(nameof(Templates));
            DataPool = CreateCollection<IDpItem>(nameof(DataPool));
            StateMachines = CreateCollection<ICompoundState>(nameof(StateMachines));
            CreateCollection<ISceneConfiguration>("SceneConfigurations"); // filled from the project file only
        }

        /// <inheritdoc />
        public ElementGroup<IEvent> Events { get; }

        /// <inheritdoc />
        public ElementGroup<IEventGroup> EventGroups { get; }

        /// <inheritdoc />
        public ModelCollection<IViewTransitionAnimationConfiguration> ViewTransitionAnimationConfigurations { get; }

        /// <inheritdoc />
        public ModelCollection<IView> Views { get; }

        /// <inheritdoc />
        public ModelCollection<IWidgetTemplate> Templates { get; }

        /// <inheritdoc />
        public ModelCollection<IDpItem> DataPool { get; }

        /// <inheritdoc />
        public ModelCollection<ICompoundState> StateMachines { get; }
    }

    /// <summary>
    /// A project holding one module.
    /// </summary>
    public class Project : IProject
    {
        /// <summary>
        /// Creates the project of <paramref name="model"/>.
        /// </summary>
        public Project(IModule model)
        {
            Model = model;
        }

        /// <inheritdoc />
        public IModule Model { get; }
    }
}
