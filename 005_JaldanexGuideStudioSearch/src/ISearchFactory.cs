using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// A factory of the search that handles only some model parts.
    /// </summary>
    public interface ISearchFactory
    {
        /// <summary>
        /// Tells whether this factory handles the part.
        /// </summary>
        bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);
    }
}
