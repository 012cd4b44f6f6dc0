using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    /// <summary>
    /// The workbench: the open project, the open parts, the active part and the selection shared by the parts.
    /// </summary>
    public interface IWorkbenchViewModel : IViewModel
    {
        /// <summary>
        /// The open project.
        /// </summary>
        IProjectContext ProjectContext { get; }

        /// <summary>
        /// The part in front; setting it moves the focus into the part.
        /// </summary>
        DockablePartViewModelBase ActivePart { get; set; }

        /// <summary>
        /// The open parts.
        /// </summary>
        ObservableCollection<DockablePartViewModelBase> Parts { get; }

        /// <summary>
        /// The factories of the parts that can be opened.
        /// </summary>
        IEnumerable<IDockablePartFactory> PartFactories { get; }

        /// <summary>
        /// Opens a new part of the factory <paramref name="factoryId"/> and makes it active.
        /// </summary>
        DockablePartViewModelBase OpenPart(string factoryId);

        /// <summary>
        /// Hands <paramref name="selection"/>, published by <paramref name="source"/>, to every open part.
        /// </summary>
        void PublishSelection(SelectionSource source, ModelSelection selection);
    }
}
