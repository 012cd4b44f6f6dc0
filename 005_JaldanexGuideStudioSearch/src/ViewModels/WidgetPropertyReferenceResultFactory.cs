/*
 * Describes references whose referencing side is a widget property handle, whether that property
 * links to another widget property or to a datapool item. CanHandleResult requires both a
 * referenced part and a referencing property. The result type is built from the property's current
 * value: the template's interface value for a template owner, otherwise the owner's property
 * value. That value is reduced to its widget-property base type and formatted with an interface
 * label or a plain property label. The reference-type text names the linked property or datapool
 * item. No virtual references are added.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.UI.Search;
using IType = Jaldanex.Guide.Studio.TypeSystem.IType;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class WidgetPropertyReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        #region IReferenceSearchResultFactory

        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // No references are created here; an empty sequence is returned instead of null.
            return Enumerable.Empty<IModelPart>();
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedPart = GetReferencedPart(modelPart);

            // A missing referenced part rejects the result before the referencing property is
            // looked up.
            if (referencedPart == null)
            {
                return false;
            }
            return GetProperty(modelPart) != null;
        }

        #region Result Information

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            // The property is used without a null check, so this relies on a part that
            // CanHandleResult accepted.
            var widgetProperty = GetProperty(modelPart);
            return widgetProperty.ToElementName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var widgetProperty = GetProperty(modelPart);
            // The handle's parent is taken as the property owner; the kind of owner decides both
            // where the value is read and which label is used.
            var propertyOwner = widgetProperty.Parent;
            ModelValue propertyValue = GetPropertyValue(propertyOwner, widgetProperty);
            // Each step is null-conditional, so an owner of another kind, a missing value, or a
            // type without a widget-property base type all end in an empty string.
            IType propertyType = propertyValue?.ResolveType(projectContext);
            IType interfaceType = propertyType?.FindWidgetPropertyBaseType();
            if (interfaceType == null)
            {
                return string.Empty;
            }
            string interfaceName = interfaceType.DefaultName;
            // Template owners get the interface-property label; every other owner, including
            // ordinary widgets, gets the plain property label.
            string formatString = propertyOwner is IWidgetTemplate
                ? Resources.SearchResults_Interface_Property_Type
                : Resources.SearchResults_Property_Type;
            return string.Format(formatString, interfaceName);
        }

        ModelValue GetPropertyValue(IModelPart propertyOwner, IWidgetPropertyHandle widgetProperty)
        {
            // Templates are checked before IPropertyContainer, so a template owner is always read
            // through its interface values.
            if (propertyOwner is IWidgetTemplate template)
            {
                return template.GetInterfaceValue(widgetProperty);
            }

            if (propertyOwner is IPropertyContainer widget)
            {
                return widget.GetPropertyValue(widgetProperty);
            }

            // Owners that are neither templates nor property containers have no value here, which
            // makes GetResultType return an empty string.
            return null;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetProperty(modelPart);
        }
        #endregion

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedModelPart = GetReferencedPart(modelPart);
            // Property handles are matched before datapool items. Any other referenced part, which
            // CanHandleResult still accepts, gets an empty string.
            switch (referencedModelPart)
            {
                case IWidgetPropertyHandle widgetProperty:
                    return GetPropertyReferenceType(widgetProperty, projectContext);
                case IDpItem datapoolItem:
                    return GetDatapoolReferenceType(datapoolItem);
            }
            return string.Empty;
        }

        string GetPropertyReferenceType(IWidgetPropertyHandle widgetProperty, IProjectContext projectContext)
        {
            // A linked property is named through ToElementName, while a datapool item uses its
            // plain Name.
            var referenceName = widgetProperty.ToElementName(projectContext);
            return string.Format(Resources.SearchResults_Property_Links_To_OtherProperty, referenceName);
        }

        string GetDatapoolReferenceType(IDpItem datapoolItem)
        {
            return string.Format(Resources.SearchResults_Property_Link, datapoolItem.Name);
        }

        IWidgetPropertyHandle GetProperty(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<IWidgetPropertyHandle>(modelPart);
        }

        IModelPart GetReferencedPart(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IModelPart>(modelPart);
        }
        #endregion
    }
}
