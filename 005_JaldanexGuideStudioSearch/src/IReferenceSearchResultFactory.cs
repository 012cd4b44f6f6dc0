using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// Describes references (ReferencePart: referencing and referenced part) and adds references the
    /// model does not hold itself.
    /// </summary>
    public interface IReferenceSearchResultFactory : ISearchFactory
    {
        /// <summary>
        /// Gets the references to the part that only this factory knows of.
        /// </summary>
        IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the shown name of the reference.
        /// </summary>
        string GetReferenceName(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the type text of the referencing part.
        /// </summary>
        string GetResultType(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the referencing part.
        /// </summary>
        IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the text telling how the part is referenced.
        /// </summary>
        string GetReferenceType(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the part a jump to the reference opens.
        /// </summary>
        IModelPart GetReferenceJumpTarget(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the part whose icon the reference shows.
        /// </summary>
        IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart);
    }
}
