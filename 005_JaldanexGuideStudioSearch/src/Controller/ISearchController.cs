using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.Controller
{
    /// <summary>
    /// The search of the studio: runs text and reference searches in the overlay and builds the
    /// previews of their results.
    /// </summary>
    public interface ISearchController
    {
        /// <summary>
        /// Creates the preview of the part with the first preview factory that handles it.
        /// </summary>
        ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);
    }
}
