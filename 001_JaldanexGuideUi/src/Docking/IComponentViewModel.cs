namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// Defines the view model of a component in a docking layout.
    /// </summary>
    public interface IComponentViewModel
    {
    }
}
