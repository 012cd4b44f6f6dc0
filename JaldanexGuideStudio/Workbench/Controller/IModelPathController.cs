using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    /// <summary>
    /// Fills breadcrumbs.
    /// </summary>
    public interface IModelPathController
    {
        /// <summary>
        /// Fills the breadcrumb with the containers from the root down to the part.
        /// </summary>
        void Init(ModelPathViewModel breadcrumb, IProjectContext projectContext, IModelPart part);
    }
}
