/*
 * Builds search previews for results located inside script triggers. Instead of showing the script
 * itself, it looks for the nearest widget property handle, or failing that the nearest model
 * element that is not a script construct. It then hands that part to the search controller, which
 * builds the actual preview.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Search.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Factory to create preview view model for script triggers: the nearest widget property handle
    /// is rendered, otherwise the nearest non-script model element is rendered.
    /// </summary>
    [Export(typeof(ISearchPreviewFactory))]
    internal class ScriptTriggerPreviewFactory : ISearchPreviewFactory, ISearchFactory
    {
        /// <summary>
        /// Controller is only resolved through Value when the first preview is created.
        /// </summary>
        private readonly Lazy<ISearchController> _searchController;

        [ImportingConstructor]
        public ScriptTriggerPreviewFactory(Lazy<ISearchController> searchController)
        {
            _searchController = searchController;
        }

        /// <inheritdoc />
        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Any part that has a script-triggers element as its nearest match of that type is
            // handled here.
            return modelPart.GetNearest<IScriptTriggers>() != null;
        }

        /// <inheritdoc />
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // Skips past script-related elements so the preview shows the model element that owns
            // the script.
            IModelPart nearestPart = modelPart.GetNearest<IModelElement>(m => !IsScriptElement(m));
            IWidgetPropertyHandle propertyHandle = modelPart.GetNearest<IWidgetPropertyHandle>();
            // A property handle, when found, is used in place of the owning element.
            if (propertyHandle != null)
            {
                nearestPart = propertyHandle;
            }
            return _searchController.Value.CreatePreview(projectContext, nearestPart);
        }

        // Checks whether the element is a script element
        private static bool IsScriptElement(IModelElement part)
        {
            // Covers the four script wrapper kinds, so GetNearest in CreatePreview keeps walking
            // past any of them.
            return part is IScriptTriggers ||
                   part is IScriptedValue ||
                   part is IScriptedListValue ||
                   part is IConditionalScript;
        }
    }
}
