using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine
{
    /// <summary>The base of state elements: the transitions leaving a state are its children.</summary>
    public abstract class StateBase<TTag> : ScriptOwner, IStateBase<TTag> where TTag : IStateTag, new()
    {
        /// <summary>Creates the state.</summary>
        protected StateBase()
        {
            OutgoingTransitions = CreateCollection<ITransitionBase>(nameof(Transitions));
        }

        /// <summary>The transitions leaving the state.</summary>
        public ModelCollection<ITransitionBase> OutgoingTransitions { get; }

        /// <inheritdoc />
        public IEnumerable<ITransitionBase> Transitions => OutgoingTransitions;
    }

    /// <summary>The initial state element.</summary>
    public class InitialState<TTag> : StateBase<TTag>, IInitialState where TTag : IStateTag, new()
    {
    }

    /// <summary>The state element.</summary>
    public class State<TTag> : StateBase<TTag>, IState where TTag : IStateTag, new()
    {
        /// <inheritdoc />
        public IScriptFunction EnterAction => GetScript(nameof(EnterAction));
    }

    /// <summary>The compound state element.</summary>
    public class CompoundState<TTag> : State<TTag>, ICompoundState<TTag> where TTag : IStateTag, new()
    {
        /// <summary>Creates a state without children.</summary>
        public CompoundState()
        {
            States = CreateCollection<IStateBase>(nameof(States));
        }

        /// <inheritdoc />
        public IList<IStateBase> States { get; }
    }

    /// <summary>The dynamic state machine element.</summary>
    public class DynamicStateMachine<TTag> : CompoundState<TTag>, IDynamicStateMachine where TTag : IStateTag, new()
    {
    }

    /// <summary>The dialog state element; its dialog widget is its child.</summary>
    public class DialogState<TTag> : CompoundState<TTag>, IDialogState<TTag> where TTag : IStateTag, new()
    {
        private readonly ModelCollection<IWidget> _widgets;

        /// <summary>Creates a state without dialog.</summary>
        public DialogState()
        {
            _widgets = CreateCollection<IWidget>("Widgets");
        }

        /// <inheritdoc />
        public IWidget Dialog
        {
            get { return _widgets.FirstOrDefault(); }
            set
            {
                _widgets.Clear();
                if (value != null)
                {
                    _widgets.Add(value);
                }
            }
        }
    }

    /// <summary>The base of transition elements: its source is its parent state.</summary>
    public abstract class TransitionBase<TTag> : ScriptOwner, ITransitionBase<TTag> where TTag : IStateTag, new()
    {
        /// <summary>The target state, or null.</summary>
        public IStateBase Target
        {
            get { return GetValue("target") as IStateBase; }
            set { SetValue("target", value); }
        }

        /// <summary>The action script, or null.</summary>
        public IScriptFunction Action => GetScript(nameof(Action));
    }

    /// <summary>The event transition element.</summary>
    public class Transition<TTag> : TransitionBase<TTag>, ITransition where TTag : IStateTag, new()
    {
        /// <inheritdoc />
        public IScriptFunction Condition => GetScript(nameof(Condition));

        /// <inheritdoc />
        public IEvent Event
        {
            get { return GetValue("event") as IEvent; }
            set { SetValue("event", value); }
        }
    }

    /// <summary>The default transition element.</summary>
    public class DefaultTransition<TTag> : TransitionBase<TTag>, IDefaultTransition where TTag : IStateTag, new()
    {
    }

    /// <summary>The choice transition element.</summary>
    public class ChoiceTransition<TTag> : TransitionBase<TTag>, IChoiceTransition where TTag : IStateTag, new()
    {
        /// <inheritdoc />
        public IScriptFunction Condition => GetScript(nameof(Condition));
    }

    /// <summary>The internal transition element: an event handled inside its state.</summary>
    public class InternalTransition<TTag> : TransitionBase<TTag>, IInternalTransition<TTag> where TTag : IStateTag, new()
    {
        /// <summary>The triggering event, or null.</summary>
        public IEvent Event
        {
            get { return GetValue("event") as IEvent; }
            set { SetValue("event", value); }
        }
    }

    /// <summary>
    /// Look-ups on transitions.
    /// </summary>
    public static class TransitionExtensions
    {
        /// <summary>
        /// "source -> target", with " : event" for a transition taken on an event.
        /// </summary>
        public static string GetTransitionName(this ITransitionBase transition, IProjectContext projectContext)
        {
            var element = transition as ModelElement;
            var name = transition.Parent?.ToElementName(projectContext);
            if (element?.GetValue("target") is IModelPart target)
            {
                name += " -> " + target.ToElementName(projectContext);
            }

            return element?.GetValue("event") is IEvent evt ? name + " : " + evt.Name : name;
        }

        /// <summary>
        /// The condition script of a choice or event transition, else null.
        /// </summary>
        public static IScriptFunction GetCondition(this ITransitionBase transition)
        {
            return (transition as IChoiceTransition)?.Condition ?? (transition as ITransition)?.Condition;
        }
    }
}
