using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// Builds the preview of a selected result or reference.
    /// </summary>
    public interface ISearchPreviewFactory : ISearchFactory
    {
        /// <summary>
        /// Creates the preview of the part; may give null when there is nothing to show.
        /// </summary>
        ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);
    }
}
