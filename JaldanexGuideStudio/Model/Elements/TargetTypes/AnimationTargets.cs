using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.TargetTypes
{
    /// <summary>
    /// The target of an animation curve: the property (or widget) the curve animates, held by the
    /// curve's "target" property as a reference.
    /// </summary>
    public static class AnimationTargets
    {
        /// <summary>
        /// The name of a curve's target property.
        /// </summary>
        public const string TargetProperty = "target";

        /// <summary>
        /// The curve's target value, or null when it has none.
        /// </summary>
        public static ModelValue GetAnimationTarget(this IWidget curve)
        {
            return ((Widget.Widget)curve).FindProperty(TargetProperty)?.Value;
        }

        /// <summary>
        /// Makes <paramref name="target"/> the curve's target.
        /// </summary>
        public static void SetAnimationTarget(this IWidget curve, IModelPart target)
        {
            ((Widget.Widget)curve).SetPropertyValue(TargetProperty, new ModelValue(BuiltInTypes.Reference, target));
        }

        /// <summary>
        /// True when the target no longer lies in the model (deleted, or never set).
        /// </summary>
        public static bool IsGone(this ModelValue target)
        {
            return !(target?.Value is IModelPart part) || part.GetNearest<IModule>() == null;
        }
    }
}
