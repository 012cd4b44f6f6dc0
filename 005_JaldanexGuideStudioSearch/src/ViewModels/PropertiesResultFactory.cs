/*
 * Turns widget property handles into results in the Properties category, named by their element
 * name. A part qualifies only when it has no ISceneConfiguration anywhere up its chain, is an
 * IWidgetPropertyHandle, has a direct parent that is an IPropertyContainer, and that container is
 * not a VTA template instance.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Profile;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchResultFactory))]
    internal class PropertiesResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Anything under a scene configuration is rejected first, even a property handle that
            // would otherwise match.
            if (HasSceneConfigurationPart(modelPart))
            {
                return false;
            }

            var isPropertyHandle = modelPart is IWidgetPropertyHandle;
            var isChildOfPropertyContainer = IsChildOfPropertyContainer(modelPart);
            // Both conditions must hold, so GetPropertyContainer below is known to return a
            // non-null container.
            if (!isPropertyHandle || !isChildOfPropertyContainer)
            {
                return false;
            }

            IPropertyContainer propertyContainer = GetPropertyContainer(modelPart);
            return !IsVtaTemplateInstance(propertyContainer);
        }

        /// <summary>
        /// Containers that are not IWidgetTemplateInstance yield null and count as false, so
        /// ordinary containers are accepted.
        /// </summary>
        private bool IsVtaTemplateInstance(IPropertyContainer propertyContainer) =>
            (propertyContainer as IWidgetTemplateInstance)?.IsVtaTemplateInstance() ?? false;

        private static bool HasSceneConfigurationPart(IModelPart modelPart) =>
                modelPart.GetNearest<ISceneConfiguration>() != null;

        private static bool IsChildOfPropertyContainer(IModelPart modelPart) =>
                GetPropertyContainer(modelPart) != null;

        /// <summary>
        /// Only the immediate parent is checked, not further ancestors.
        /// </summary>
        private static IPropertyContainer GetPropertyContainer(IModelPart modelPart) =>
                modelPart.Parent as IPropertyContainer;

        public override SearchCategory
                GetResultCategory(IProjectContext projectContext, IModelPart modelPart) =>
                        DefaultSearchCategories.Properties;

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart.ToElementName(projectContext);
    }
}
