using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// A docking layout that stores multiple components.
    /// </summary>
    public interface IDockingLayout
    {
        /// <summary>
        /// Gets all components of a group with a specified <param name="part"/>.
        /// </summary>
        /// <param name="part">The component whose group is searched to find all components.</param>
        /// <returns>All components of the group.</returns>
        IEnumerable<IComponentViewModel> GetComponentsInGroup(IComponentViewModel part);

        /// <summary>
        /// Selects a component in a group with a specified <param name="part"/> all components of a group.
        /// All other components should be deselected, while <param name="part"/> will be active.
        /// </summary>
        /// <param name="part">The specified component that will be selected.</param>
        void SelectComponentInGroup(IComponentViewModel part);

        /// <summary>
        /// Returns information if component is floating.
        /// </summary>
        /// <param name="part">The specified component that is checked.</param>
        /// <returns>The component is floating = <code>true</code>, otherwise = <code>false</code>.</returns>
        bool IsComponentFloating(IComponentViewModel part);

        /// <summary>
        /// Returns information if component is auto-hidden.
        /// </summary>
        /// <param name="part">The specified component that is checked.</param>
        /// <returns>Is component auto-hidden = <code>true</code></returns>
        /// <remarks>Returns <code>false</code> for components that are hidden or visible.</remarks>
        bool IsComponentAutoHidden(IComponentViewModel part);

        /// <summary>
        /// Toggles auto-hidden state for specified component.
        /// </summary>
        /// <param name="part">The specified component.</param>
        void ToggleAutoHiddenComponent(IComponentViewModel part);
    }
}
