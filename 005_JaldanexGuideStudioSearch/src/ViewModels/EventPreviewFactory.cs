/*
 * Supplies search previews for events. CanHandleResult accepts any IEvent, and CreatePreview wraps
 * it in an EventPreviewViewModel together with the project context and the dispatcher that MEF
 * injects through the importing constructor.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class EventPreviewFactory : ISearchPreviewFactory
    {
        readonly IDispatcher _dispatcher;

        [ImportingConstructor]
        public EventPreviewFactory(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart is IEvent;
        }

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast throws for parts that are not events, so call this only after
            // CanHandleResult returned true.
            return new EventPreviewViewModel((IEvent)modelPart, projectContext, _dispatcher);
        }
    }
}
