using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// The abstract generics export for the splitted <see cref="TransitionPreviewViewModel"/> view.
    /// </summary>
    /// <typeparam name="TTag"> The state tag of the handled transitions </typeparam>
    public abstract class AbstractTransitionPreviewFactory<TTag> : ISearchPreviewFactory
        where TTag : IStateTag, new()
    {
        private readonly IEditorFactoryService _editorFactoryService;
        private readonly IModelPathController _modelPathController;

        /// <summary>
        /// The constructor of the Transition Preview Factory
        /// </summary>
        /// <param name="editorFactoryService"> The injected EditorFactory </param>
        /// <param name="controller"> The injected ModelPathController </param>
        protected AbstractTransitionPreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
        {
            _editorFactoryService = editorFactoryService;
            _modelPathController = controller;
        }

        /// <summary>
        /// The handler that determines the preview view models based on the given model part.
        /// </summary>
        /// <param name="projectContext"> The injected <see cref="IProjectContext" />, for example: setup or audio add-in </param>
        /// <param name="modelPart"> The respective <see cref="IModelPart" />, for example a widget or state </param>
        /// <returns> A boolean value that represents if the specific preview factory can handle the respective viewmodel. </returns>
        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Only transitions whose state tag is exactly TTag are handled. Each tag needs its own
            // concrete subclass.
            return modelPart is ITransitionBase<TTag>;
        }

        /// <summary>
        /// Create the preview for the given model part.
        /// </summary>
        /// <param name="projectContext"> The injected <see cref="IProjectContext" />, for example: setup or audio add-in </param>
        /// <param name="modelPart"> The respective <see cref="IModelPart" />, for example a widget or state </param>
        /// <returns>
        /// The preview of the parent state for an internal transition, otherwise the preview of the transition
        /// </returns>
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            var transition = (ITransitionBase<TTag>)modelPart;

            // An internal transition has no target of its own. It is previewed through the state
            // that owns it.
            if (transition is IInternalTransition<TTag>)
            {
                if (transition.Parent is IStateBase state)
                {
                    return new StatePreviewViewModel(state, projectContext, _editorFactoryService, _modelPathController);
                }

                // If an internal transition's parent is not a state, no preview is created, and
                // callers must accept null.
                return null;
            }

            return new TransitionPreviewViewModel(transition, projectContext);
        }
    }
}
