/*
 * Generic reference factory for references made from script triggers, where T is the element type
 * that owns the triggers. A part is handled only when it is a ReferencePart whose referencing
 * IScriptTriggers has a parent of type T. The result type is the triggers' resolved type name, and
 * the reference type names the referenced datapool item, event or widget property.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal abstract class ScriptElementReferenceResultFactoryBase<T> : ReferenceSearchResultFactoryBase
        where T : IModelElement
    {
        /// <summary>
        /// Script-trigger references yield no virtual references.
        /// </summary>
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext,
                                                                     IModelPart modelPart) =>
                                                                             Enumerable.Empty<IModelPart>();

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            if (!(modelPart is ReferencePart))
            {
                return false;
            }

            var referencingScriptTriggers = GetReferencingScriptTriggers(modelPart);
            // The null-conditional makes a reference with no referencing triggers return false
            // instead of throwing.
            return referencingScriptTriggers?.Parent is T;
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart.ToElementName(projectContext);

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingScriptTriggers = GetReferencingScriptTriggers(modelPart);
            // Returns an empty type when no triggers are found.
            if (referencingScriptTriggers == null)
            {
                return string.Empty;
            }

            return referencingScriptTriggers.ResolveType(projectContext).DefaultName;
        }

        /// <summary>
        /// Checks run in order datapool item, event, widget property, and the first non-null target
        /// picks the format string; if none matches, the result is empty.
        /// </summary>
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var datapoolItem = GetReferencedDatapoolItem(modelPart);
            if (datapoolItem != null)
            {
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_DatapoolItem,
                                     datapoolItem.Name);
            }

            var @event = GetReferencedEvent(modelPart);
            if (@event != null)
            {
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_Event, @event.Name);
            }

            var widgetProperty = GetReferencedWidgetProperty(modelPart);
            if (widgetProperty != null)
            {
                // Unlike the other two branches, the property is shown by its element name within
                // the project context, not by a Name property.
                string widgetPropertyName = widgetProperty.ToElementName(projectContext);
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_Property,
                                     widgetPropertyName);
            }

            return string.Empty;
        }

        /// <summary>
        /// The referencing IScriptTriggers also serves as jump target and icon part through the
        /// base defaults.
        /// </summary>
        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart.GetReferencingPart<IScriptTriggers>();

        private IWidgetPropertyHandle GetReferencedWidgetProperty(IModelPart modelPart) =>
                modelPart.GetReferencedPart<IWidgetPropertyHandle>();

        private IDpItem GetReferencedDatapoolItem(IModelPart modelPart) =>
                modelPart.GetReferencedPart<IDpItem>();

        private IEvent GetReferencedEvent(IModelPart modelPart) =>
                modelPart.GetReferencedPart<IEvent>();

        private IScriptTriggers GetReferencingScriptTriggers(IModelPart modelPart) =>
                modelPart.GetReferencingPart<IScriptTriggers>();
    }
}
