using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// A resource dictionary loaded from its <see cref="ResourceDictionary.Source"/>, merged once per
    /// URI into the application resources.
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
    }
}
