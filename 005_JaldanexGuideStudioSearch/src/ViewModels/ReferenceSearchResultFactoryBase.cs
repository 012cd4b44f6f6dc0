/*
 * Base for reference result factories, leaving detection, naming, typing and the referencing part
 * to subclasses. The jump target and icon part both default to the referencing part.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    public abstract class ReferenceSearchResultFactoryBase : IReferenceSearchResultFactory
    {
        public abstract IEnumerable<IModelPart>
                GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart);

        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetReferenceName(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetResultType(IProjectContext projectContext, IModelPart modelPart);

        public abstract IModelPart
                GetReferencingPart(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetReferenceType(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Jumping to a reference opens whatever GetReferencingPart returns unless a subclass
        /// overrides this.
        /// </summary>
        public virtual IModelPart GetReferenceJumpTarget(IProjectContext projectContext,
                                                         IModelPart modelPart) =>
                                                                 GetReferencingPart(projectContext, modelPart);

        /// <summary>
        /// ScriptReferenceResultFactory overrides this to show the script function's icon rather
        /// than the text location's.
        /// </summary>
        public virtual IModelPart GetReferenceIconPart(IProjectContext projectContext,
                                                       IModelPart modelPart) =>
                                                               GetReferencingPart(projectContext, modelPart);
    }
}
