using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Asset;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Implementation of <see cref="IAssetDescription" /> for PSD Photoshop files.
    /// </summary>
    public static class PhotoshopAssetDescription
    {
        /// <summary>
        /// Registers the ".psd" extension as an asset type through MEF.
        /// </summary>
        [Export]
        public static readonly IAssetDescription Psd = new AssetDescription(Resources.AssetDescription_Type_PSD, Resources.AssetDescription_Type_PSD_Tooltip, new string[] { ".psd" }, "Icon.PS-S");
    }
}
