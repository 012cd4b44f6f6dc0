/*
 * Exports the state preview factory for states tagged Haptic; its matching and preview building
 * are inherited from AbstractStatePreviewFactory, which handles IStateBase<Haptic> parts.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// State preview factory for Haptic, the twin of LogicStatePreviewFactory.
    /// </summary>
    [Export(typeof(ISearchPreviewFactory))]
    internal class HapticStatePreviewFactory : AbstractStatePreviewFactory<Haptic>
    {
        /// <summary>
        /// MEF builds the factory through this constructor and passes in the editor factory service
        /// and the model path controller that the previews use.
        /// </summary>
        [ImportingConstructor]
        public HapticStatePreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
            : base(editorFactoryService, controller)
        {
        }
    }
}
