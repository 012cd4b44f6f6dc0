using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Previews a state of the tag in the editor of its compound state.
    /// </summary>
    /// <typeparam name="TTag">The state tag of the handled states.</typeparam>
    public abstract class AbstractStatePreviewFactory<TTag> : ISearchPreviewFactory
        where TTag : IStateTag, new()
    {
        private readonly IEditorFactoryService _editorFactoryService;
        private readonly IModelPathController _modelPathController;

        /// <summary>
        /// Creates the factory with the services the previews use.
        /// </summary>
        protected AbstractStatePreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
        {
            _editorFactoryService = editorFactoryService;
            _modelPathController = controller;
        }

        /// <summary>
        /// Handles the states whose tag is TTag.
        /// </summary>
        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart is IStateBase<TTag>;
        }

        /// <summary>
        /// Creates the state preview.
        /// </summary>
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            return new StatePreviewViewModel((IStateBase)modelPart, projectContext, _editorFactoryService, _modelPathController);
        }
    }
}
