/*
 * Declares the contract for building a widget tree from an imported PSD document and an asset
 * subfolder.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal interface IWidgetTreeBuilder
    {
        IWidget CreateWidgets(IProjectContext projectContext, PsdDocument document, string assetSubfolder);
    }
}
