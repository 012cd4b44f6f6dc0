using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// A closable component of the layout.
    /// </summary>
    public interface IClosableComponent
    {
        /// <summary>
        /// The command that closes the component.
        /// </summary>
        IAsyncCommand CloseCommand { get; set; }
    }
}
