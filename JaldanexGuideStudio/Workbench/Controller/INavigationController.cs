using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    /// <summary>
    /// Brings model parts into view in the workbench.
    /// </summary>
    public interface INavigationController
    {
        /// <summary>
        /// True when a part of the workbench edits <paramref name="part"/>.
        /// </summary>
        bool CanJumpTo(IModelPart part);

        /// <summary>
        /// Shows <paramref name="part"/> in the part that edits it (opened when none is open) and publishes it as
        /// the selection of every part.
        /// </summary>
        void JumpTo(IModelPart part, IWorkbenchViewModel workbench);

        /// <summary>
        /// Opens a new part of the factory <paramref name="componentId"/> showing <paramref name="part"/>.
        /// </summary>
        void OpenInNew(IModelPart part, string componentId, IWorkbenchViewModel workbench);
    }
}
