/*
 * Declares the contract for importing a PSD asset as a widget placed at a position, or only
 * generating its images.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal interface IPsdImportController
    {
        IWidget Import(IProjectContext projectContext, IAsset asset, int x, int y);
        bool GenerateImages(IProjectContext projectContext, IAsset asset);
    }
}
