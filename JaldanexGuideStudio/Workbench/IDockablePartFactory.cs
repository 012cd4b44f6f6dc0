using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Makes the parts of one kind that the workbench shows; every factory is listed in the main window's menu.
    /// </summary>
    public interface IDockablePartFactory
    {
        /// <summary>
        /// The id of the parts this factory makes.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The menu entry that opens a part of this factory.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Creates a part for <paramref name="workbench"/> with the id <paramref name="partId"/>.
        /// </summary>
        DockablePartViewModelBase CreatePart(IWorkbenchViewModel workbench, WorkbenchPartId partId);

        /// <summary>
        /// True when parts of this factory edit <paramref name="part"/>, so a jump to it opens one.
        /// </summary>
        bool CanShow(IModelPart part);
    }
}
