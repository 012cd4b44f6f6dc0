using System;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// A breadcrumb: the containers from the root down to a part, filled by IModelPathController.
    /// </summary>
    public class ModelPathViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Gets the steps of the path, outermost first.
        /// </summary>
        public ObservableCollection<ModelPathItem> Items { get; } = new ObservableCollection<ModelPathItem>();

        /// <summary>
        /// Empties the path.
        /// </summary>
        public void Dispose()
        {
            Items.Clear();
        }
    }

    /// <summary>
    /// One step of a breadcrumb.
    /// </summary>
    public class ModelPathItem
    {
        /// <summary>
        /// Creates the step.
        /// </summary>
        public ModelPathItem(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the shown name.
        /// </summary>
        public string Name { get; }
    }
}
