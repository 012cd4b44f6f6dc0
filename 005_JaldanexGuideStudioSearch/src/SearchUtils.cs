using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem.BaseTypes;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// Helpers of the factories: the two sides of a reference, and where a widget sits.
    /// </summary>
    public static class SearchUtils
    {
        /// <summary>
        /// Gets the referencing side of a reference as a T; null for other parts or types.
        /// </summary>
        public static T GetReferencingPart<T>(this IModelPart modelPart) where T : class
        {
            return (modelPart as ReferencePart)?.Referencing as T;
        }

        /// <summary>
        /// Gets the referenced side of a reference as a T; null for other parts or types.
        /// </summary>
        public static T GetReferencedPart<T>(this IModelPart modelPart) where T : class
        {
            return (modelPart as ReferencePart)?.Referenced as T;
        }

        /// <summary>
        /// Creates the reference of the referencing part to the referenced one.
        /// </summary>
        public static ReferencePart CreateReferencePart(IModelPart referencing, IModelPart referenced)
        {
            return new ReferencePart(referencing, referenced);
        }

        /// <summary>
        /// Tells whether the part is a visual view or a widget in one.
        /// </summary>
        public static bool IsWidgetInVisualView(IModelPart modelPart)
        {
            var view = (modelPart as IWidget)?.GetView();
            return view != null && view.IsVisualWidget();
        }

        /// <summary>
        /// Tells whether the part is a template with a visual root, or a widget in such a template.
        /// </summary>
        public static bool IsVisualTemplateOrWidgetInTemplate(IModelPart modelPart)
        {
            var template = modelPart as IWidgetTemplate ?? (modelPart as IWidget).GetRootTemplate();
            return template?.Root != null && template.Root.IsVisualWidget();
        }

        /// <summary>
        /// Like IsVisualTemplateOrWidgetInTemplate without 3D templates; the model knows no 3D
        /// widget types, so every visual template passes.
        /// </summary>
        public static bool IsNon3DVisualTemplateOrWidgetInTemplate(IModelPart modelPart)
        {
            return IsVisualTemplateOrWidgetInTemplate(modelPart);
        }
    }
}
