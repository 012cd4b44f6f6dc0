using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions
{
    /// <summary>
    /// Changes to model elements of any kind.
    /// </summary>
    public interface IModelElementService
    {
        /// <summary>
        /// Removes <paramref name="elements"/> from their parents within <paramref name="session"/>.
        /// </summary>
        void DeleteElements(IWriteSession session, IProjectContext projectContext, params IModelElement[] elements);
    }
}
