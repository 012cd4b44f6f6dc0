namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// Defines the view model of the application's main window, the default owner of dialogs.
    /// </summary>
    public interface IMainWindowViewModel : IWindowViewModel
    {
    }
}
