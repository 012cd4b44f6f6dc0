using System;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    /// <summary>
    /// An editor shown inside a part or a preview; it offers its services by type.
    /// </summary>
    public interface IEditorViewModel : IViewModel, IDisposable
    {
        /// <summary>
        /// The editor's service of type <typeparamref name="T"/>, or null.
        /// </summary>
        T GetService<T>() where T : class;
    }
}
