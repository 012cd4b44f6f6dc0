/*
 * Builds search previews for widgets in visual views, including property handles whose nearest
 * widget qualifies. The preview renders the root widget of the nearest property container, then
 * targets either the handle or the container itself.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class ViewPreviewFactory : WidgetPreviewFactoryBase
    {
        [ImportingConstructor]
        public ViewPreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
            : base(thumbnailCache, modelPathController)
        {
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // A property handle is judged by its nearest widget. If it has none, it is rejected
            // rather than tested as itself.
            if (modelPart is IWidgetPropertyHandle)
            {
                IWidget parentWidget = modelPart.GetNearest<IWidget>();
                if (parentWidget == null)
                {
                    return false;
                }

                modelPart = parentWidget;
            }

            return SearchUtils.IsWidgetInVisualView(modelPart);
        }

        public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            var container = modelPart.GetNearest<IPropertyContainer>();

            if (container == null)
            {
                // Without a container there is nothing to render, so no preview is returned.
                return null;
            }

            var vm = CreatePreviewViewModel(projectContext, modelPart, container.GetRootWidget());
            var name = GetElementName(projectContext, modelPart);

            // Handles are passed to SetPreview together with their container; other parts use the
            // container alone.
            if (modelPart is IWidgetPropertyHandle propertyModelPath)
            {
                SetPreview(projectContext, vm, container, propertyModelPath, name);
                return vm;
            }

            SetPreview(projectContext, vm, container, name);
            return vm;
        }
    }
}
