using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Parent state reference factory for Haptic, the twin of LogicParentStateReferenceResultFactory.
    /// </summary>
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class HapticParentStateReferenceResultFactory : AbstractParentStateReferenceResultFactory<Haptic>
    {
    }
}
