using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Fills the events panel and its rows, and applies filter and navigation changes to them.
    /// </summary>
    internal interface IEventComponentController
    {
        /// <summary>
        /// Sets the panel's commands, its event list and filtered view, and the selection.
        /// </summary>
        void Init(EventComponentViewModel viewModel);

        /// <summary>
        /// Fills a row when it is loaded: name, groups, commands and menus.
        /// </summary>
        void Init(EventViewModel viewModel, EventComponentViewModel componentViewModel);

        /// <summary>
        /// Highlights the filter matches in the loaded rows and moves the selection to match.
        /// </summary>
        void HighlightFilteredEvents(EventComponentViewModel viewModel);

        /// <summary>
        /// Selects the row of the element when it is a listed event; anything else is ignored.
        /// </summary>
        void SetSelectedItem(EventComponentViewModel viewModel, IModelElement element);
    }
}
