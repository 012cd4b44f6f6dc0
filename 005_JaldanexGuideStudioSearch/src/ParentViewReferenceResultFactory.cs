/*
 * Reports, in a references search, the view that contains a visual widget as a reference from that
 * view to the widget. GetVirtualReferences makes such a reference part for a visual widget that is
 * not a view. The other overrides recognise and describe parts whose referencing side is a visual
 * view and whose referenced side is a visual non-view widget. Each describing method looks both
 * sides up again from the part, so no state is kept between calls.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem.BaseTypes;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ParentViewReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = modelPart as IWidget;

            // Views and non-visual widgets yield nothing. Any other model part also yields
            // nothing, because the cast above leaves widget null and this check rejects null.
            if (!IsVisualWidgetInView(widget))
            {
                yield break;
            }

            var view = widget.GetView();

            if (view == null)
            {
                yield break;
            }

            // At most one reference part is produced per widget, built from its view and the
            // widget itself.
            yield return SearchUtils.CreateReferencePart(view, widget);
        }

        /// <summary>
        /// Both lookups must succeed, so a part is only handled when it links a visual view to a
        /// visual widget that is not itself a view.
        /// </summary>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var view = GetReferencingVisualView(modelPart);
            var widget = GetReferencedVisualWidget(modelPart);

            return widget != null && view != null;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingVisualView(modelPart);
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            // The view is dereferenced without a check, so callers rely on CanHandleResult having
            // returned true for the same part.
            var view = GetReferencingVisualView(modelPart);
            return view.Name;
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var view = GetReferencingVisualView(modelPart);
            var type = view.ResolveType(projectContext);
            return type.DefaultName;
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = GetReferencedVisualWidget(modelPart);
            return string.Format(Resources.SearchResults_Widget_ReferenceType_ParentView, widget.Name);
        }

        private IWidget GetReferencingVisualView(IModelPart modelPart)
        {
            var referencingWidget = SearchUtils.GetReferencingPart<IWidget>(modelPart);

            if (referencingWidget == null)
            {
                return null;
            }

            if (!IsVisualView(referencingWidget))
            {
                return null;
            }

            return referencingWidget;
        }

        private IWidget GetReferencedVisualWidget(IModelPart modelPart)
        {
            var referencedWidget = SearchUtils.GetReferencedPart<IWidget>(modelPart);

            if (referencedWidget == null)
            {
                return null;
            }

            if (!IsVisualWidgetInView(referencedWidget))
            {
                return null;
            }

            return referencedWidget;
        }

        private bool IsVisualView(IWidget widget)
        {
            return widget != null && widget.IsVisualWidget() && widget.IsView();
        }

        /// <summary>
        /// This differs from IsVisualView only in the IsView test, so no widget passes both checks.
        /// </summary>
        private bool IsVisualWidgetInView(IWidget widget)
        {
            return widget != null && widget.IsVisualWidget() && !widget.IsView();
        }
    }
}
