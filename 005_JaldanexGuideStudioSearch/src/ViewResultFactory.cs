/*
 * Puts widgets in visual views into the Views search category. Each result is named by the
 * widget's name, or by an empty string when the part is not a widget.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    [Export(typeof(ISearchResultFactory))]
    internal class ViewResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var isView = SearchUtils.IsWidgetInVisualView(modelPart);
            // A template instance is excluded when IsVtaTemplateInstance reports true, even if it
            // sits in a visual view. Other parts keep this false.
            var isVtaInstance = false;
            if (modelPart is IWidgetTemplateInstance templatePart)
            {
                isVtaInstance = templatePart.IsVtaTemplateInstance();
            }

            return isView && !isVtaInstance;
        }

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.Views;
        }

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = modelPart as IWidget;
            return widget?.Name ?? string.Empty;
        }
    }
}
