/*
 * Shared base for widget search previews. It holds the thumbnail cache and the model path
 * controller, builds a ViewPreviewViewModel with an initialized breadcrumb path, and fills in its
 * element and header. Derived factories decide which parts they accept and which element to
 * preview. The SetPreview overloads differ only in how they find the type name, and each one ends
 * in the private overload that writes Element and a header of the form name : type. Create the
 * view model first, then call a SetPreview overload on it.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.StandardTypes;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal abstract class WidgetPreviewFactoryBase : ISearchPreviewFactory
    {
        readonly IThumbnailCache _thumbnailCache;
        readonly IModelPathController _modelPathController;

        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);

        protected WidgetPreviewFactoryBase(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
        {
            _thumbnailCache = thumbnailCache;
            _modelPathController = modelPathController;
        }

        protected ViewPreviewViewModel CreatePreviewViewModel(
            IProjectContext projectContext,
            IModelPart breadcrumb,
            IWidget previewWidget)
        {
            // The path view model is initialized from the breadcrumb before the preview receives
            // it, so the preview gets a ready path.
            var modelPath = new ModelPathViewModel();
            _modelPathController.Init(modelPath, projectContext, breadcrumb);
            return new ViewPreviewViewModel(projectContext, _thumbnailCache, previewWidget, modelPath);
        }

        protected string GetElementName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        protected void SetPreview(IProjectContext projectContext, ViewPreviewViewModel previewViewModel, IModelElement modelElement, string name)
        {
            // An element is labelled with the default name of its resolved base type.
            var type = modelElement.ResolveType( projectContext ).FindResolvedBaseType().DefaultName;
            SetPreview( previewViewModel, modelElement, name, type );
        }

        protected void SetPreview(IProjectContext projectContext, ViewPreviewViewModel previewViewModel, IPropertyContainer propertyContainer, IWidgetPropertyHandle property, string name )
        {
            // For a property, the type comes from the value the container holds for that property,
            // reduced to its widget-property base type.
            string type = propertyContainer.GetPropertyValue( property ).ResolveType( projectContext ).FindWidgetPropertyBaseType().DefaultName;
            SetPreview( previewViewModel, property, name, type );
        }

        protected void SetPreview( IProjectContext projectContext, ViewPreviewViewModel previewViewModel, IWidgetTemplate template, IWidgetPropertyHandle property, string name )
        {
            // For a template, the value is read from the template's interface instead of from a
            // property container.
            string type = template.GetInterfaceValue( property ).ResolveType( projectContext ).FindWidgetPropertyBaseType().DefaultName;
            SetPreview( previewViewModel, property, name, type );
        }

        protected void SetPreview( ViewPreviewViewModel previewViewModel, INamedModelElement element, string typeName )
        {
            // This overload uses the element's own Name as the displayed name.
            SetPreview( previewViewModel, element, element.Name, typeName );
        }

        void SetPreview( ViewPreviewViewModel previewViewModel, object element, string name, string typeName )
        {
            previewViewModel.Element = element;
            // Example: name Button1 and type Widget give the header "Button1 : Widget".
            previewViewModel.HeaderText = string.Format("{0} : {1}", name, typeName );
        }
    }
}
