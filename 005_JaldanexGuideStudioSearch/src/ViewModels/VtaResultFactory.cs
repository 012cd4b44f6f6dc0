/*
 * Turns widgets placed directly under a view transition animation into search results in the Vtas
 * category. Each result is named by the widget's element name and uses the nearest enclosing
 * animation as its icon part.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchResultFactory))]
    internal class VtaResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Non-widgets are rejected before the parent is read, and only the direct parent is
            // checked, not further ancestors.
            if(!(modelPart is IWidget))
            {
                return false;
            }
            else
            {
                return modelPart.Parent is IViewTransitionAnimation;
            }
        }

        #region Result Information

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.Vtas;
        }

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        public override IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            // The icon is taken from the enclosing animation instead of from the widget itself.
            return modelPart.GetNearest<IViewTransitionAnimation>();
        }
        #endregion
    }
}
