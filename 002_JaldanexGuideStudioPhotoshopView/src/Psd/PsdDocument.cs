using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// What a layered image file holds, as far as the widget tree needs it.
    /// </summary>
    internal class PsdDocument
    {
        /// <summary>
        /// The canvas width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The canvas height in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// The name of the subfolder that holds the layer images.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// The top-level layers, bottom layer first.
        /// </summary>
        public IList<PsdLayer> Layers { get; } = new List<PsdLayer>();
    }

    /// <summary>
    /// One layer or group; bounds are in canvas pixels.
    /// </summary>
    internal class PsdLayer
    {
        /// <summary>
        /// The layer name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The left edge.
        /// </summary>
        public int Left { get; set; }

        /// <summary>
        /// The top edge.
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// The width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The height in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Whether the layer is shown.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// The opacity, 0 to 255.
        /// </summary>
        public byte Opacity { get; set; }

        /// <summary>
        /// Whether this is a group; its layers are in <see cref="Children"/>.
        /// </summary>
        public bool IsGroup { get; set; }

        /// <summary>
        /// The layers of a group, bottom layer first.
        /// </summary>
        public IList<PsdLayer> Children { get; } = new List<PsdLayer>();

        /// <summary>
        /// The image file name relative to <see cref="PsdDocument.FolderName"/>, or null when the
        /// layer has no pixels.
        /// </summary>
        public string ImageFile { get; set; }
    }
}
