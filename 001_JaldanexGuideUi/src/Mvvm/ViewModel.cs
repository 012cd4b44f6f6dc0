using Prism.Mvvm;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// The base implementation of a ViewModel. Implements the <see cref="IViewModel"/> interface.
    /// </summary>
    public abstract class ViewModel : BindableBase, IViewModel
    {
        private IViewModel _parent;


        /// <summary>
        /// The parent viewModel
        /// </summary>
        public virtual IViewModel Parent
        {
            get { return _parent; }
            set
            {
                // SetProperty raises PropertyChanged only when the new parent differs from the
                // current one.
                SetProperty(ref _parent, value);
            }
        }
    }
}
