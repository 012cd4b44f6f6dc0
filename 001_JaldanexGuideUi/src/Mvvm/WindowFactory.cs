using System;
using System.Windows;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A creator class providing the ability to create and bind a <see cref="Window"/> for a <see cref="IWindowViewModel"/>
    /// </summary>
    internal class WindowFactory
    {
        internal virtual Type GetViewTypeForViewModel(IViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            var viewModelType = viewModel.GetType();

            // Because the attribute is declared with Inherited = false, a subclass of an
            // attributed view model needs its own attribute to resolve a view.
            var viewType = viewModelType.GetAttributeValue<ViewTypeAttribute, Type>(attribute => attribute.ViewType);
            if (viewType == null)
            {
                throw new NullReferenceException("The ViewType-Attribute for this ViewModel could not be found.");
            }

            return viewType;
        }

        /// <summary>
        /// Creates a new <see cref="Window"/> instance for a <see cref="IWindowViewModel"/> and binds both.
        /// </summary>
        /// <param name="viewModel">The <see cref="IWindowViewModel"/> the window should be created for.</param>
        /// <returns>The created instance as a <see cref="Window"/>.</returns>
        internal virtual Window CreateAndBindWindowForViewModel(IViewModel viewModel)
        {
            var viewType = GetViewTypeForViewModel(viewModel);

            // The view type needs a public parameterless constructor. A view type that is not a
            // Window gives null from the cast rather than an exception, and the caller handles
            // that.
            var window = Activator.CreateInstance(viewType) as Window;

            if (window != null)
            {
                // The view model becomes the DataContext before the window is shown, so bindings
                // resolve against it from the first layout.
                window.DataContext = viewModel;
            }

            return window;
        }
    }
}
