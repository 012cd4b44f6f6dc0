/*
 * Lists every event as a search result in the Events category, named by its element name in the
 * project.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Lists events under the Events category.
    /// </summary>
    [Export(typeof(ISearchResultFactory))]
    internal class EventResultFactory : SearchResultFactoryBase
    {
        /// <summary>
        /// Matches any IEvent part and no other kind.
        /// </summary>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) => modelPart is IEvent;

        /// <summary>
        /// The category is the same for every event, so all events group together.
        /// </summary>
        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart) => DefaultSearchCategories.Events;

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart) => modelPart.ToElementName(projectContext);
    }
}
