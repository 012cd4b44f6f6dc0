using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Actions.Search
{
    /// <summary>
    /// Starts searches from the main window; exported by the search part.
    /// </summary>
    public interface ISearchLauncher
    {
        /// <summary>
        /// Gets the view model of the search box the main window shows.
        /// </summary>
        object SearchBox { get; }

        /// <summary>
        /// Searches the text in the open project and shows the results.
        /// </summary>
        Task Search(string searchText);

        /// <summary>
        /// Shows the part and everything that references it.
        /// </summary>
        Task ReferenceSearch(IModelPart modelPart);
    }
}
