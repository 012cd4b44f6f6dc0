using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Creates the editors of compound states.
    /// </summary>
    public interface IEditorFactoryService
    {
        /// <summary>
        /// Gets the context that creates editors of the compound state.
        /// </summary>
        IEditorFactoryContext GetFactoryContext(ICompoundState compoundState, IProjectContext projectContext);
    }

    /// <summary>
    /// Creates editors of one element.
    /// </summary>
    public interface IEditorFactoryContext
    {
        /// <summary>
        /// Creates a new editor; the caller disposes it.
        /// </summary>
        IEditorViewModel CreateEditor();
    }
}
