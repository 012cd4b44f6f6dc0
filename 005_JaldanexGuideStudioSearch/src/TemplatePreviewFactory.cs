/*
 * Builds search previews for parts that SearchUtils.IsNon3DVisualTemplateOrWidgetInTemplate
 * accepts. CanHandleResult first maps a widget property handle to the widget or template that owns
 * it before running that check. CreatePreview renders an instance of the nearest template, then
 * aims the preview at either a handle's container or the nearest model element.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class TemplatePreviewFactory : WidgetPreviewFactoryBase
    {
        [ImportingConstructor]
        public TemplatePreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
            : base(thumbnailCache, modelPathController)
        {
        }

        /// <summary>
        /// Parts that are not handles pass through unchanged. A handle resolves to its nearest
        /// widget first, then to its nearest template, and falls back to the handle itself if
        /// neither exists.
        /// </summary>
        private IModelPart GetWidgetFromPropertyModelPath(IModelPart modelPart)
        {
            var propertyModelPath = modelPart as IWidgetPropertyHandle;

            if (propertyModelPath == null)
            {
                return modelPart;
            }


            var widget = modelPart.GetNearest<IWidget>();
            if (widget != null)
            {
                return widget;
            }

            var template = modelPart.GetNearest<IWidgetTemplate>();
            return template ?? modelPart;
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            modelPart = GetWidgetFromPropertyModelPath(modelPart);
            return SearchUtils.IsNon3DVisualTemplateOrWidgetInTemplate(modelPart);
        }

        public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            var template = modelPart.GetNearest<IWidgetTemplate>();
            // The preview always shows a new instance of the nearest template, even when the
            // result is a widget or property inside it.
            var instance = new WidgetTemplateInstance { Template = template };
            var vm = CreatePreviewViewModel(projectContext, modelPart, instance);
            var name = GetElementName(projectContext, modelPart);

            // We cannot assume that all model paths inside a template point to a widget for the preview.

            // This branch can be executed, if a typed image path points to a view, but the shadow
            // type is a template.
            if (modelPart is IWidgetPropertyHandle propertyModelPath)
            {
                IModelPart parent = propertyModelPath.Parent;

                // A property set directly on the template uses the template as its container.
                if (Equals(parent, template))
                {
                    SetPreview(projectContext, vm, template, propertyModelPath, name);
                    return vm;
                }


                // Otherwise, the handle's own parent is used when it holds properties.
                if (parent is IPropertyContainer propertyContainerParent)
                {
                    SetPreview(projectContext, vm, propertyContainerParent, propertyModelPath, name);
                    return vm;
                }
            }


            // This fallback covers parts that are not handles, and handles whose parent is neither
            // the template nor a property container; both use the nearest model element.
            SetPreview(projectContext, vm, modelPart.GetNearest<IModelElement>(), name);
            return vm;
        }
    }
}
