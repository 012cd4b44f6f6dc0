/*
 * Reports the link between a widget under a view transition animation and the animation
 * configuration's source element as a reference. GetVirtualReferences creates that reference part,
 * with the source element on the referencing side and the widget on the referenced side. The other
 * methods read such parts back through SearchUtils. The referencing source supplies the name and
 * the type label, and the referenced widget's name fills the reference-type text.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;
using IType = Jaldanex.Guide.Studio.TypeSystem.IType;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class VtaReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // Anything other than a widget whose direct parent is an animation ends the iterator
            // with no virtual reference.
            if(!(modelPart is IWidget widget) || !(widget.Parent is IViewTransitionAnimation vta))
            {
                yield break;
            }

            // The cast throws if the animation's parent is not an
            // IViewTransitionAnimationConfiguration.
            var viewTransitionAnimationConfiguration = (IViewTransitionAnimationConfiguration)vta.Parent;
            var sourceElement = viewTransitionAnimationConfiguration.ConvertSourceToWidgetOrTemplate().Element;

            // Exactly one reference part is yielded for each qualifying widget.
            yield return SearchUtils.CreateReferencePart(sourceElement, widget);
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = SearchUtils.GetReferencedPart<IWidget>(modelPart);

            // The null-conditional makes a part without a referenced widget return false.
            return widget?.Parent is IViewTransitionAnimation;
        }

        #region Result Information
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            var vtaSource = SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);

            // The source is used without a null check, so this relies on a part that
            // CanHandleResult accepted.
            return vtaSource.ToElementName( projectContext );
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var vtaSource = SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);
            IType vtaSourceType = vtaSource.ResolveType( projectContext );
            return GetResultType(vtaSource, vtaSourceType.DefaultName);
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = SearchUtils.GetReferencedPart<IWidget>(modelPart);
            return string.Format(Resources.SearchResults_Vta_ReferenceType, widget.Name);
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);
        }
        #endregion

        string GetResultType(INamedModelElement source, string typeName)
        {
            // Template and template-instance sources get the template label wrapped around the
            // type's default name; any other source shows the bare default name.
            if (source is IWidgetTemplate || source is IWidgetTemplateInstance)
            {
                return string.Format(Resources.SearchResults_Vta_Template, typeName);
            }

            return typeName;
        }
    }
}
