using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// Extensions on view models.
    /// </summary>
    public static class ViewModelExtensions
    {
        /// <summary>
        /// The view model itself when it is a <typeparamref name="T"/>, else the first one along the Parent chain,
        /// else null.
        /// </summary>
        public static T FindTypedViewModel<T>(this IViewModel viewModel) where T : class
        {
            for (var current = viewModel; current != null; current = current.Parent)
            {
                if (current is T found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
