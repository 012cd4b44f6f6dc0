using Jaldanex.Guide.Studio.Model.Elements.StateMachine;

namespace Jaldanex.Guide.Studio.Workbench.Regions
{
    /// <summary>
    /// A service of an editor that brings a state into view.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Shows and selects the state in the editor.
        /// </summary>
        void NavigateTo(IStateBase state);
    }
}
