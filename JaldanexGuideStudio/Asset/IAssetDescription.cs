using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Model.Asset
{
    /// <summary>
    /// An asset type: the files in the project's resource folder with one of its extensions.
    /// Registered through MEF under this contract.
    /// </summary>
    public interface IAssetDescription
    {
        /// <summary>
        /// The display name of the asset type.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The tooltip of the asset type.
        /// </summary>
        string Tooltip { get; }

        /// <summary>
        /// The file extensions, with their dot.
        /// </summary>
        IReadOnlyList<string> Extensions { get; }

        /// <summary>
        /// The key of the icon resource.
        /// </summary>
        string Icon { get; }
    }

    /// <summary>
    /// An asset type given by its values.
    /// </summary>
    public class AssetDescription : IAssetDescription
    {
        /// <summary>
        /// Creates the description.
        /// </summary>
        public AssetDescription(string name, string tooltip, string[] extensions, string icon)
        {
            Name = name;
            Tooltip = tooltip;
            Extensions = extensions;
            Icon = icon;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string Tooltip { get; }

        /// <inheritdoc />
        public IReadOnlyList<string> Extensions { get; }

        /// <inheritdoc />
        public string Icon { get; }
    }
}
