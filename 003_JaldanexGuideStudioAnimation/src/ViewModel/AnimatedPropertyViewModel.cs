using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The row of one animated property with the curves that animate it.
    /// </summary>
    internal class AnimatedPropertyViewModel : AnimatedPropertyViewModelBase
    {
        /// <summary>
        /// Creates the row of <paramref name="animationTarget"/>, named after the property.
        /// </summary>
        public AnimatedPropertyViewModel(IProjectContext projectContext, IWidget animationContainer,
            ModelValue animationTarget, IEnumerable<AnimationCurveViewModel> curves)
            : base(projectContext, animationContainer, animationTarget, curves)
        {
            DisplayName = ((IModelPart)animationTarget.Value).ToElementName(projectContext);
        }

        /// <inheritdoc />
        public override bool ShowEditActions => true;

        /// <inheritdoc />
        public override string IconKey => "Icon.AnimatedProperty-S";

        /// <summary>
        /// The curves of the property.
        /// </summary>
        internal override ModelSelection GetSelection()
        {
            return ModelSelection.FromParts(Curves.Select(c => (IModelPart)c.Curve).ToArray());
        }
    }
}
