/*
 * Holds what a search preview of a view shows: a thumbnail requested from the thumbnail cache for
 * the given widget, a breadcrumb path, a header text and the element. Dispose hands the thumbnail
 * back to the cache and disposes the breadcrumb.
 */
using System;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.SceneController;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search
{
    internal class ViewPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
    {
        public IProjectContext ProjectContext { get; private set; }

        public object Element { get; set; }

        public Thumbnail Thumbnail { get; private set; }

        /// <summary>
        /// Gets or sets the breadcrumb of containers from the view to the value.
        /// </summary>
        /// <value>
        /// The breadcrumb.
        /// </value>
        public ModelPathViewModel BreadCrumb { get; set; }

        public string HeaderText { get; set; }

        private readonly IThumbnailCache _thumbnailCache;

        public ViewPreviewViewModel(IProjectContext projectContext, IThumbnailCache thumbnailCache, IWidget previewWidget, ModelPathViewModel breadcrumb)
        {
            _thumbnailCache = thumbnailCache;
            ProjectContext = projectContext;
            // The thumbnail is requested once, here, and is only released back to the cache by
            // Dispose.
            Thumbnail = _thumbnailCache.RequestThumbnail(previewWidget, projectContext);
            BreadCrumb = breadcrumb;
        }

        public void Dispose()
        {
            // Both members are null-checked because the cache's result is not checked on creation
            // and BreadCrumb is publicly settable.
            if (Thumbnail != null)
            {
                _thumbnailCache.ReleaseThumbnail(Thumbnail);
            }

            if (BreadCrumb != null)
            {
                BreadCrumb.Dispose();
            }
        }
    }
}
