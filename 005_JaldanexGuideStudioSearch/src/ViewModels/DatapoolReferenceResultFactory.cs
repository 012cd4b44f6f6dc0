/*
 * Builds search-result text for references whose referencing side is a datapool item.
 * CanHandleResult accepts a reference part when SearchUtils finds an IDpItem as its referencing
 * part. The other methods then read that item's name and the datapool base type of its target
 * value, and, on the referenced side, the name of a referenced datapool item. No virtual
 * references are added. The class is exported through MEF as an IReferenceSearchResultFactory.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.UI.Search;
using IType = Jaldanex.Guide.Studio.TypeSystem.IType;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class DatapoolReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // No extra references are created for datapool items, so an empty sequence is returned
            // instead of null.
            return Enumerable.Empty<IModelPart>();
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingDpItem(modelPart) != null;
        }

        #region Result Information

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            // The item is used without a null check, so this works only for parts for which
            // CanHandleResult returned true.
            var dpItem = GetReferencingDpItem(modelPart);
            return dpItem.Name;
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var item = GetReferencingDpItem(modelPart);
            var targetValue = item.GetTargetValue();
            // A datapool item without a target value gets an empty type label instead of a
            // formatted one.
            if (targetValue == null)
            {
                return string.Empty;
            }
            // The resolved type is reduced to its datapool base type, so the label shows that base
            // type's default name.
            IType type = targetValue.ResolveType(projectContext).FindDatapoolBaseType();
            return string.Format(Resources.SearchResult_Datapool_Type, type.DefaultName);
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingDpItem(modelPart);
        }
        #endregion

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            // The referenced side need not be a datapool item; when it is not, an empty string is
            // returned instead of a label.
            var dpItem = GetReferencedDpItem(modelPart);
            return dpItem != null
                ? string.Format(Resources.SearchResult_Datapool_ReferenceType, dpItem.Name)
                : string.Empty;
        }

        IDpItem GetReferencingDpItem(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<IDpItem>(modelPart);
        }

        IDpItem GetReferencedDpItem(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IDpItem>(modelPart);
        }
    }
}
