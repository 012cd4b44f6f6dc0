using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions
{
    /// <summary>
    /// The program's <see cref="IModelElementService"/>.
    /// </summary>
    [Export(typeof(IModelElementService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ModelElementService : IModelElementService
    {
        /// <summary>
        /// Removes each element from the collection that holds it; the collection notifies the removal.
        /// </summary>
        public void DeleteElements(IWriteSession session, IProjectContext projectContext, params IModelElement[] elements)
        {
            foreach (var element in elements.OfType<ModelElement>())
            {
                element.Remove();
            }
        }
    }
}
