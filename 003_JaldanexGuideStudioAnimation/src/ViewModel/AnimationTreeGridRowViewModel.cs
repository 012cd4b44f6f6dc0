using Jaldanex.Guide.Studio.Workbench.Selection;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// A row of the animation editor's tree grid.
    /// </summary>
    internal abstract class AnimationTreeGridRowViewModel : TreeGridRowViewModel
    {
        /// <summary>
        /// The model selection the editor publishes when the row is selected; null publishes nothing.
        /// </summary>
        internal abstract ModelSelection GetSelection();
    }
}
