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

        /// <summary>
        /// Finds the references to the part: those the model holds, and for a data item or an
        /// event the places in script texts that name it.
        /// </summary>
        IEnumerable<ReferencePart> FindReferences(IProjectContext projectContext, IModelPart referenced);
    }
}
