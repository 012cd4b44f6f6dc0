/*
 * Lists every data item as a search result in the Datapool category, named by its element name in
 * the project.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Lists data items under the Datapool category.
    /// </summary>
    [Export(typeof(ISearchResultFactory))]
    internal class DatapoolResultFactory : SearchResultFactoryBase
    {
        /// <summary>
        /// Matches any IDpItem part and no other kind.
        /// </summary>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) => modelPart is IDpItem;

        /// <summary>
        /// The category is the same for every item, so all items group together.
        /// </summary>
        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart) => DefaultSearchCategories.Datapool;

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart) => modelPart.ToElementName(projectContext);
    }
}
