using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// Turns a found part into a result of one category.
    /// </summary>
    public interface ISearchResultFactory : ISearchFactory
    {
        /// <summary>
        /// Gets the category the result is listed in.
        /// </summary>
        SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the shown name of the result.
        /// </summary>
        string GetResultName(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the part a jump to the result opens.
        /// </summary>
        IModelPart GetJumpTarget(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Gets the part whose icon the result shows.
        /// </summary>
        IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart);
    }
}
