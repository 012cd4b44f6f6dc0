/*
 * Shared, empty preview whose private constructor makes Instance the only object, so Dispose does
 * nothing.
 */
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class NoPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        public static readonly NoPreviewViewModel Instance = new NoPreviewViewModel();
        private NoPreviewViewModel()
        {
        }

        public void Dispose()
        {
        }
    }
}
