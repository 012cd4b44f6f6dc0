using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized
{
    /// <summary>
    /// The kind of a state machine; states and transitions carry it as a type argument.
    /// </summary>
    public interface IStateTag
    {
    }

    /// <summary>The tag of logic state machines.</summary>
    public class Logic : IStateTag
    {
    }

    /// <summary>The tag of haptic state machines.</summary>
    public class Haptic : IStateTag
    {
    }

    /// <summary>
    /// A state showing a dialog.
    /// </summary>
    public interface IDialogState<TTag> : ICompoundState<TTag> where TTag : IStateTag
    {
        /// <summary>The dialog widget, or null.</summary>
        IWidget Dialog { get; }
    }
}
