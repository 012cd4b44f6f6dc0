using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    /// <summary>
    /// Fills a breadcrumb with the named parts from below the module down to the part.
    /// </summary>
    [Export(typeof(IModelPathController))]
    public class ModelPathController : IModelPathController
    {
        /// <inheritdoc />
        public void Init(ModelPathViewModel breadcrumb, IProjectContext projectContext, IModelPart part)
        {
            breadcrumb.Items.Clear();
            foreach (var step in part.GetPath().Where(p => !(p is IModule)))
            {
                breadcrumb.Items.Add(new ModelPathItem(step.ToElementName(projectContext)));
            }
        }
    }
}
