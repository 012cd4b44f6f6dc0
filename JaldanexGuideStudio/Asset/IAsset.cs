namespace Jaldanex.Guide.Studio.Model.Asset
{
    /// <summary>
    /// A file of the project's resource folder whose extension a registered
    /// <see cref="IAssetDescription"/> lists.
    /// </summary>
    public interface IAsset
    {
        /// <summary>
        /// The path relative to the project folder, with the file name and extension.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// The asset's type.
        /// </summary>
        IAssetDescription Description { get; }
    }

    /// <summary>
    /// An asset given by its values.
    /// </summary>
    public class Asset : IAsset
    {
        /// <summary>
        /// Creates the asset.
        /// </summary>
        public Asset(string path, IAssetDescription description)
        {
            Path = path;
            Description = description;
        }

        /// <inheritdoc />
        public string Path { get; }

        /// <inheritdoc />
        public IAssetDescription Description { get; }
    }
}
