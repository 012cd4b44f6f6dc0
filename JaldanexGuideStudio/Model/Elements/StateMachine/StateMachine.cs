using System.Collections.Generic;
using System.ComponentModel;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine
{
    /// <summary>Any state of a state machine.</summary>
    public interface IStateBase : IModelElement
    {
        /// <summary>The transitions leaving the state.</summary>
        IEnumerable<ITransitionBase> Transitions { get; }
    }

    /// <summary>A state of a state machine of kind <typeparamref name="TTag"/>.</summary>
    public interface IStateBase<TTag> : IStateBase where TTag : IStateTag
    {
    }

    /// <summary>The initial pseudo state.</summary>
    public interface IInitialState : IStateBase
    {
    }

    /// <summary>A state with an enter action.</summary>
    public interface IState : IStateBase, INamedModelElement
    {
        /// <summary>The script run on entering, or null.</summary>
        IScriptFunction EnterAction { get; }
    }

    /// <summary>A state holding child states.</summary>
    public interface ICompoundState : IStateBase, INamedModelElement
    {
        /// <summary>The child states.</summary>
        IList<IStateBase> States { get; }
    }

    /// <summary>A compound state of kind <typeparamref name="TTag"/>.</summary>
    public interface ICompoundState<TTag> : ICompoundState, IStateBase<TTag> where TTag : IStateTag
    {
    }

    /// <summary>A state machine whose states are created at run time (popups).</summary>
    public interface IDynamicStateMachine : ICompoundState
    {
    }

    /// <summary>A transition; raises PropertyChanged on every change.</summary>
    public interface ITransitionBase : IModelElement, INotifyPropertyChanged
    {
    }

    /// <summary>A transition of kind <typeparamref name="TTag"/>.</summary>
    public interface ITransitionBase<TTag> : ITransitionBase where TTag : IStateTag
    {
    }

    /// <summary>A transition that stays in its state.</summary>
    public interface IInternalTransition : ITransitionBase
    {
    }

    /// <summary>An internal transition of kind <typeparamref name="TTag"/>.</summary>
    public interface IInternalTransition<TTag> : IInternalTransition, ITransitionBase<TTag> where TTag : IStateTag
    {
    }

    /// <summary>A transition taken without an event or condition.</summary>
    public interface IDefaultTransition : ITransitionBase
    {
        /// <summary>The action script, or null.</summary>
        IScriptFunction Action { get; }
    }

    /// <summary>A transition taken when its condition holds.</summary>
    public interface IChoiceTransition : ITransitionBase
    {
        /// <summary>The condition script, or null.</summary>
        IScriptFunction Condition { get; }

        /// <summary>The action script, or null.</summary>
        IScriptFunction Action { get; }
    }

    /// <summary>A transition taken on an event.</summary>
    public interface ITransition : ITransitionBase
    {
        /// <summary>The condition script, or null.</summary>
        IScriptFunction Condition { get; }

        /// <summary>The action script, or null.</summary>
        IScriptFunction Action { get; }

        /// <summary>The triggering event, or null.</summary>
        IEvent Event { get; }
    }
}
