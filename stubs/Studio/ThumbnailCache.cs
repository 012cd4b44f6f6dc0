// Stand-in for the scene renderer's thumbnail cache (Jaldanex.Guide.Studio.SceneController): a thumbnail
// here is a blank placeholder of the widget's size; nothing is rendered.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;

namespace Jaldanex.Guide.Studio.SceneController
{
    /// <summary>
    /// Hands out thumbnails of widgets; each requested thumbnail is released once.
    /// </summary>
    public interface IThumbnailCache
    {
        /// <summary>
        /// Gets a thumbnail of the widget.
        /// </summary>
        Thumbnail RequestThumbnail(IWidget widget, IProjectContext projectContext);

        /// <summary>
        /// Gives a thumbnail back.
        /// </summary>
        void ReleaseThumbnail(Thumbnail thumbnail);
    }

    /// <summary>
    /// A blank image of a widget's size.
    /// </summary>
    public class Thumbnail
    {
        /// <summary>
        /// Creates the thumbnail.
        /// </summary>
        public Thumbnail(IWidget widget, int width, int height)
        {
            Widget = widget;
            Width = width;
            Height = height;
        }

        /// <summary>Gets the shown widget.</summary>
        public IWidget Widget { get; }

        /// <summary>Gets the width in pixels.</summary>
        public int Width { get; }

        /// <summary>Gets the height in pixels.</summary>
        public int Height { get; }

        /// <summary>Gets whether the thumbnail was given back.</summary>
        public bool IsReleased { get; internal set; }
    }

    /// <summary>
    /// Makes blank thumbnails sized by the widget's "width" and "height" properties.
    /// </summary>
    [Export(typeof(IThumbnailCache))]
    public class ThumbnailCache : IThumbnailCache
    {
        /// <inheritdoc />
        public Thumbnail RequestThumbnail(IWidget widget, IProjectContext projectContext)
        {
            return new Thumbnail(widget, GetSize(widget, "width"), GetSize(widget, "height"));
        }

        /// <inheritdoc />
        public void ReleaseThumbnail(Thumbnail thumbnail)
        {
            thumbnail.IsReleased = true;
        }

        private static int GetSize(IWidget widget, string propertyName)
        {
            return widget?.GetIntPropertyValue(propertyName) ?? 0;
        }
    }
}
