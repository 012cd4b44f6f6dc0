/*
 * Base for plain search result factories, leaving detection, category and name to subclasses. The
 * part itself is the jump target and, by default, the icon part.
 */
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    public abstract class SearchResultFactoryBase : ISearchResultFactory
    {
        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract SearchCategory
                GetResultCategory(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetResultName(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Not virtual, so subclasses cannot redirect where a result jumps.
        /// </summary>
        public IModelPart GetJumpTarget(IProjectContext projectContext, IModelPart modelPart) => modelPart;

        public virtual IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart;
    }
}
