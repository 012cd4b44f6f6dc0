/*
 * Exports the transition preview factory for Logic elements. It passes the MEF-injected editor
 * factory service and model path controller unchanged to the generic base class that builds the
 * previews.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class LogicTransitionPreviewFactory
        : AbstractTransitionPreviewFactory<Logic>
    {
        [ImportingConstructor]
        public LogicTransitionPreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
            : base(editorFactoryService, controller)
        {
        }
    }
}
