using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Actions.Search
{
    /// <summary>
    /// The text search over the model of a project.
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Finds the parts whose name or value holds the text, and the places in script texts
        /// where it occurs, as one lazy batch per top-level element; read each batch on the UI thread.
        /// </summary>
        IEnumerable<IEnumerable<IModelPart>> Find(IProjectContext projectContext, string searchText);
    }
}
