// Stand-in for AvalonDock (Xceed.Wpf.AvalonDock.Layout): the layout types that
// Jaldanex.Guide.Ui.Docking.IWorkbenchLayoutStrategy names. No member of them is used.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Strategy that places new anchorables and documents in a docking layout.
    /// </summary>
    public interface ILayoutUpdateStrategy
    {
    }

    /// <summary>
    /// A dockable tool element of a docking layout.
    /// </summary>
    public class LayoutAnchorable
    {
    }

    /// <summary>
    /// A document element of a docking layout.
    /// </summary>
    public class LayoutDocument
    {
    }
}
