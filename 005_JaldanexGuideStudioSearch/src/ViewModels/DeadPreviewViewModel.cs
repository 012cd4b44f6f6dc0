/*
 * A shared preview view model that holds no state; the private constructor leaves the static
 * Instance as its only object.
 */
using System;

using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	internal class DeadPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
	{
		public static readonly DeadPreviewViewModel Instance = new DeadPreviewViewModel();

		private DeadPreviewViewModel()
		{
		}
		public void Dispose()
		{
		}
	}
}
