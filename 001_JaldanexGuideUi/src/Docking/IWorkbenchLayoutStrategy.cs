using Xceed.Wpf.AvalonDock.Layout;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// A docking layout strategy that uses constraints on the component view models of the layout.
    /// </summary>
    public interface IWorkbenchLayoutStrategy : ILayoutUpdateStrategy
    {
        /// <summary>
        /// Applies layout constraints stored in the view model of the anchorable to its model.
        /// </summary>
        /// <param name="anchorable">The layout anchorable.</param>
        void ApplyLayoutConstraints(LayoutAnchorable anchorable);

        /// <summary>
        /// Applies layout constraints stored in the view model of the document to its model.
        /// </summary>
        /// <param name="document">The layout document.</param>
        void ApplyLayoutConstraints(LayoutDocument document);
    }
}
