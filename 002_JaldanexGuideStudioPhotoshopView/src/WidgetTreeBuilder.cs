/*
 * Turns a layered document into widgets: CreateWidgets makes a root container the size of the
 * canvas, then AddLayers walks the layer tree recursively, making a container for each group and
 * an image widget for each layer with an image file. Layer coordinates are absolute, so each step
 * subtracts the enclosing group's left and top to place a widget relative to its parent. SetBounds
 * writes the position, size and visibility shared by both kinds of widget.
 */
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Builds a detached widget tree from a document: a container of the canvas size, a container
    /// per group and an image widget per layer with pixels, each placed relative to its parent.
    /// </summary>
    [Export(typeof(IWidgetTreeBuilder))]
    internal class WidgetTreeBuilder : IWidgetTreeBuilder
    {
        /// <summary>
        /// The name of the property that holds an image widget's image path.
        /// </summary>
        public const string ImageProperty = "image";

        public IWidget CreateWidgets(IProjectContext projectContext, PsdDocument document, string assetSubfolder)
        {
            // A document without layers gives null rather than an empty root, so callers must
            // handle null.
            if (document.Layers.Count == 0)
            {
                return null;
            }
            var root = new Widget(BuiltInTypes.Container, document.FolderName);
            SetBounds(root, 0, 0, document.Width, document.Height, true);
            string imageFolder = Path.Combine(assetSubfolder, document.FolderName);
            // The origin is 0,0, so top-level layers keep their document coordinates.
            AddLayers(root, document.Layers, 0, 0, imageFolder);
            return root;
        }

        private static void AddLayers(IWidget parent, System.Collections.Generic.IList<PsdLayer> layers, int parentLeft, int parentTop, string imageFolder)
        {
            foreach (var layer in layers)
            {
                // A plain layer with no image file is skipped, along with its opacity and bounds.
                if (!layer.IsGroup && layer.ImageFile == null)
                {
                    continue;
                }
                var widget = new Widget(layer.IsGroup ? BuiltInTypes.Container : BuiltInTypes.Image, layer.Name);
                // For example, a group at left 100 holding a layer at left 130 places that layer
                // at x 30.
                SetBounds(widget, layer.Left - parentLeft, layer.Top - parentTop, layer.Width, layer.Height, layer.IsVisible);
                // Maps the 0–255 opacity onto 0–1, so 128 becomes about 0.502.
                widget.SetPropertyValue("opacity", new ModelValue(BuiltInTypes.Float, layer.Opacity / 255f));
                if (layer.IsGroup)
                {
                    // The group's own absolute left and top become its children's origin.
                    AddLayers(widget, layer.Children, layer.Left, layer.Top, imageFolder);
                }
                else
                {
                    widget.SetPropertyValue(ImageProperty, new ModelValue(BuiltInTypes.ImagePath, Path.Combine(imageFolder, layer.ImageFile)));
                }
                parent.Widgets.Add(widget);
            }
        }

        private static void SetBounds(Widget widget, int x, int y, int width, int height, bool visible)
        {
            new WidgetHelper().SetPosition(widget, x, y);
            widget.SetPropertyValue("width", new ModelValue(BuiltInTypes.Int32, width));
            widget.SetPropertyValue("height", new ModelValue(BuiltInTypes.Int32, height));
            widget.SetPropertyValue("visible", new ModelValue(BuiltInTypes.Bool, visible));
        }
    }
}
