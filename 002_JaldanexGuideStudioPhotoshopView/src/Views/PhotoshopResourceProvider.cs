using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Photoshop.Views
{
    /// <summary>
    /// Gives the dictionary with the asset list's view and the .psd icon, merged into the
    /// application resources.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class PhotoshopResourceProvider : IResourceProvider
    {
        /// <inheritdoc />
        public IEnumerable<Uri> GetResourceUris()
        {
            // Relative: a pack URI cannot be built before WPF has registered the scheme.
            yield return new Uri("/Jaldanex.Guide.Studio.Photoshop;component/src/Views/PhotoshopViews.xaml", UriKind.Relative);
        }
    }
}
