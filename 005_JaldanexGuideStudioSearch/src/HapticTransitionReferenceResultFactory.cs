/*
 * Exports, via MEF, the transition reference result factory closed over the Haptic state tag.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class HapticTransitionReferenceResultFactory : AbstractTransitionReferenceResultFactory<Haptic>
    {
    }
}
