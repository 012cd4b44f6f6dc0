using System;

using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// A closable and autohidable component of the layout.
    /// </summary>
    public interface IToolComponentViewModel : IComponentViewModel, IViewModel, IDisposable, IClosableComponent
    {
        /// <summary>
        /// Gets/sets the auto-hide command.
        /// </summary>
        IAsyncCommand AutoHideCommand { get; set; }
    }
}
