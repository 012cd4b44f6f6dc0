/*
 * Exports the transition reference result factory for Logic elements; all behaviour is inherited
 * from the generic base class.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class LogicTransitionReferenceResultFactory
        : AbstractTransitionReferenceResultFactory<Logic>
    {
    }
}
