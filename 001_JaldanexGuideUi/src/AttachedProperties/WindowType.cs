using System.Windows;

namespace Jaldanex.Guide.Ui.AttachedProperties
{
    /// <summary>
    /// Indetifies the type of a window.
    /// </summary>
    public enum WindowType
    {
        /// <summary>
        /// Identifies a window of the main stage.
        /// </summary>
        Mainstage,
        Backstage
    }
}
