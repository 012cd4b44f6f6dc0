/*
 * Builds search previews for widgets that sit directly under a view transition animation.
 * CreatePreview walks from the widget to its animation, then to the animation's configuration, and
 * previews that configuration's source element instead of the widget itself. A widget template
 * source gets a template-labelled preview of its root widget. Any other source is previewed as a
 * widget labelled with its resolved base type, and a template instance then has its element and
 * header replaced with template-labelled values. Thumbnails and the breadcrumb path come from the
 * shared base class.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class VtaPreviewFactory : WidgetPreviewFactoryBase
    {
        [ImportingConstructor]
        public VtaPreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController )
            : base(thumbnailCache, modelPathController)
        {
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // A part that is null or not a widget gives a null parent through the
            // null-conditional, so the check below returns false.
            var widget = modelPart as IWidget;
            var parent = widget?.Parent;

            // Only the direct parent is checked; a widget nested deeper inside an animation does
            // not qualify.
            return parent is IViewTransitionAnimation;
        }

        public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = modelPart.As<IWidget>( nameof( modelPart ) );

            // The parent chain walked here goes widget, animation, configuration, so the preview
            // shows the configured source and not the matched widget.
            var vtaSource = GetVtaSourceFrom( widget );


            // Templates are handled first because their preview is built from template.Root, not
            // from the source element itself.
            if ( vtaSource is IWidgetTemplate template)
            {
                return CreateTemplatePreviewViewModel(projectContext, template);
            }

            var viewModel = CreateWidgetPreviewViewModel(projectContext, vtaSource);

            // A template instance first receives the ordinary widget header, and
            // SetPreviewForTemplateInstance then overwrites both the element and the header with
            // template-labelled values.
            if ( vtaSource is IWidgetTemplateInstance templateInstance )
            {
                SetPreviewForTemplateInstance( projectContext, viewModel, templateInstance );
            }

            return viewModel;
        }

        ViewPreviewViewModel CreateWidgetPreviewViewModel(IProjectContext projectContext, INamedModelElement source)
        {
            // The cast throws unless a non-template source is an IWidget; the same element serves
            // as both the breadcrumb and the widget shown.
            var previewViewModel = CreatePreviewViewModel(projectContext, source, (IWidget)source);
            SetPreview(projectContext, previewViewModel, source, source.Name);

            return previewViewModel;
        }

        INamedModelElement GetVtaSourceFrom( IWidget widget )
        {
            // The first cast matches the check in CanHandleResult; the second cast throws if the
            // animation's parent is not an IViewTransitionAnimationConfiguration.
            var viewTransitionAnimation = (IViewTransitionAnimation)widget.Parent;
            var viewTransitionAnimationConfiguration = (IViewTransitionAnimationConfiguration)viewTransitionAnimation.Parent;
            return viewTransitionAnimationConfiguration.ConvertSourceToWidgetOrTemplate().Element;
        }

        ISearchPreviewViewModel CreateTemplatePreviewViewModel(IProjectContext projectContext, IWidgetTemplate template)
        {
            var templateType = template.ResolveType( projectContext );
            var searchResult = string.Format( Resources.SearchResults_Vta_Template, templateType.DefaultName );

            // The template itself is the breadcrumb, while its root widget provides the thumbnail
            // shown.
            ViewPreviewViewModel viewModel = CreatePreviewViewModel(projectContext, template, template.Root);
            SetPreview(viewModel, template, searchResult);

            return viewModel;
        }

        void SetPreviewForTemplateInstance( IProjectContext projectContext, ViewPreviewViewModel previewViewModel, IWidgetTemplateInstance instance )
        {
            var templateType = instance.ResolveType( projectContext );
            var searchResult = string.Format( Resources.SearchResults_Vta_Template, templateType.DefaultName );

            SetPreview(previewViewModel, instance, searchResult);
        }
    }
}
