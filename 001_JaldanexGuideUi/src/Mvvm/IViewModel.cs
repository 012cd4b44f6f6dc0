using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines a view model.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets/sets the parent view model.
        /// </summary>
        IViewModel Parent { get; set; }
    }
}
