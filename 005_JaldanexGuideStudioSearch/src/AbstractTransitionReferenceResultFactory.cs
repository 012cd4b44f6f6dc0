using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// Base class for result factories for transition usages by references search.
    /// </summary>
    /// <remarks>
    /// We need this class for the following reasons:
    /// <para>
    /// - There is currently no base interface for various type of Transitions. We do not want to add one, because
    ///   a generic transition shall not really be supported in the future after we removed the specialized tags.
    /// </para>
    /// <para>
    /// - We have to code the actual export image of this result factory due to ambiguity of the MEF imports. This
    ///   image will then base all necessary information on the particular transition interface it receives at runtime.
    /// </para>
    /// </remarks>
    internal abstract class AbstractTransitionReferenceResultFactory<TTag> : ReferenceSearchResultFactoryBase
           where TTag : IStateTag, new()
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            return Enumerable.Empty<IModelPart>();
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // A reference part qualifies only if its referencing side is a transition with tag
            // TTag. This keeps factories for different tags from claiming the same result.
            return modelPart is ReferencePart && GetReferencingTransition(modelPart) != null;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingTransition(modelPart);
        }

        /// <summary>
        /// These members assume CanHandleResult has already passed, so the transition is not null.
        /// </summary>
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            var transition = GetReferencingTransition(modelPart);
            return transition.GetTransitionName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var transition = GetReferencingTransition(modelPart);
            return transition.ResolveType(projectContext).DefaultName;
        }

        /// <summary>
        /// A reference to a target state is checked before a reference to an event. Internal and
        /// regular transitions get different texts for the event case. Anything else yields an
        /// empty string.
        /// </summary>
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedState = GetReferencedTargetState(modelPart);

            if (referencedState != null)
            {
                return string.Format(Resources.SearchResult_Transition_ReferenceType_State, referencedState.ToPartName(projectContext));
            }

            var referencedEvent = GetReferencedEvent(modelPart);

            if (referencedEvent != null)
            {
                var transition = GetReferencingTransition(modelPart);

                if (transition is IInternalTransition)
                {
                    return Resources.SearchResult_Transition_ReferenceType_EventInternalTransition;
                }

                return Resources.SearchResult_Transition_ReferenceType_EventTransition;
            }

            return string.Empty;
        }

        private ITransitionBase GetReferencingTransition(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<ITransitionBase<TTag>>(modelPart);
        }

        private IStateBase<TTag> GetReferencedTargetState(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IStateBase<TTag>>(modelPart);
        }

        private IEvent GetReferencedEvent(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IEvent>(modelPart);
        }
    }
}
