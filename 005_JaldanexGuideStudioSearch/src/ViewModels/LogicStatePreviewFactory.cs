/*
 * Exports the state preview factory for Logic elements. MEF supplies the editor factory service
 * and the model path controller, which are passed unchanged to the generic base class that does
 * the work.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class LogicStatePreviewFactory
        : AbstractStatePreviewFactory<Logic>
    {
        [ImportingConstructor]
        public LogicStatePreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
            : base(editorFactoryService, controller)
        {
        }
    }
}
