/*
 * Shows, as a tree grid row, the curves whose animation target is a broken link. It hands the base
 * a null animation target, hides edit actions, uses the broken-link icon and a resource display
 * name, and produces no model selection.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.AnimationEditor;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Animation property view model for VTAs with broken links
    /// </summary>
    internal class AnimatedBrokenLinkPropertyViewModel : AnimatedPropertyViewModelBase
    {
        public override bool ShowEditActions => false;

        public override string IconKey => "Icon.BrokenLink-S";

        public AnimatedBrokenLinkPropertyViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            IEnumerable<AnimationCurveViewModel> curves) : base(projectContext, animationContainer, null, curves)
        {
            DisplayName = Resources.AnimationEditor_BrokenLinks_Category;
        }

        internal override ModelSelection GetSelection()
        {
            // Selecting this row produces no model selection.
            return null;
        }
    }
}
