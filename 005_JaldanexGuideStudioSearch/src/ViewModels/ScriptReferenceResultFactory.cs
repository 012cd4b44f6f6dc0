/*
 * Turns references from script text into results typed as scripts. A reference qualifies only when
 * its referencing TextLocationPart has an IScriptFunction parent. Jumping goes to the text
 * location itself, while the icon comes from the enclosing script function.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ScriptReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext,
                                                                     IModelPart modelPart) =>
                                                                             Enumerable.Empty<IModelPart>();

        /// <summary>
        /// Both conditions are needed: a reference from text outside a script function is left to
        /// other factories.
        /// </summary>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart is ReferencePart && GetReferencingScript(modelPart) != null;

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart.ToElementName(projectContext);

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart) =>
                Resources.SearchResult_Script_Type;

        /// <summary>
        /// Returning the text location means the jump target, through the base default, lands on
        /// the exact place in the script.
        /// </summary>
        public override IModelPart
                GetReferencingPart(IProjectContext projectContext, IModelPart modelPart) =>
                        GetReferencingTextLocation(modelPart);

        public override IModelPart GetReferenceIconPart(IProjectContext projectContext,
                                                        IModelPart modelPart) =>
                                                                GetReferencingScript(modelPart);

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            // Fetched once as IModelElement and then type-tested; only datapool items and events
            // give a description, and any other target gives an empty string.
            var referencedPart = modelPart.GetReferencedPart<IModelElement>();
            if (referencedPart is IDpItem datapoolItem)
            {
                return string.Format(Resources.SearchResults_Script_ReferenceType_Datapool,
                                     datapoolItem.Name);
            }

            if (referencedPart is IEvent onEvent)
            {
                return string.Format(Resources.SearchResults_Script_ReferenceType_Event, onEvent.Name);
            }

            return string.Empty;
        }

        /// <summary>
        /// Yields null when there is no text location or its parent is not a script function.
        /// </summary>
        private IScriptFunction GetReferencingScript(IModelPart modelPart) =>
                GetReferencingTextLocation(modelPart)?.Parent as IScriptFunction;

        private TextLocationPart GetReferencingTextLocation(IModelPart modelPart) =>
                modelPart.GetReferencingPart<TextLocationPart>();
    }
}
