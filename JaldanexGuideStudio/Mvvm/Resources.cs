using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// The texts of the Studio's shared menu entries, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The resource manager over Resources.resx.
        /// </summary>
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Jaldanex.Guide.Studio.Mvvm.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The culture the texts are read in; null is the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// "Rename".
        /// </summary>
        public static string Action_Rename => ResourceManager.GetString(nameof(Action_Rename), Culture);

        /// <summary>
        /// "Rename everywhere".
        /// </summary>
        public static string Action_RenameGlobal => ResourceManager.GetString(nameof(Action_RenameGlobal), Culture);

        /// <summary>
        /// "Find references".
        /// </summary>
        public static string Action_ReferenceSearch => ResourceManager.GetString(nameof(Action_ReferenceSearch), Culture);
    }
}
