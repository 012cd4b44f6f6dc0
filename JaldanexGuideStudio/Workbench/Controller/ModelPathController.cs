using System.ComponentModel.Composition;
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
            for (var step = part; step != null && !(step is IModule); step = step.Parent)
            {
                breadcrumb.Items.Insert(0, new ModelPathItem(step, step.ToElementName(projectContext)));
            }
        }
    }
}
