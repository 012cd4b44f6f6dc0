using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Provides the dictionary with the dialog style and the dialog content templates of this library.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    public class UiResourceProvider : IResourceProvider
    {
        /// <inheritdoc />
        public IEnumerable<Uri> GetResourceUris()
        {
            // Relative: a pack URI cannot be built before WPF has registered the scheme.
            return new[] { new Uri("/Jaldanex.Guide.Ui;component/src/Themes/UiResources.xaml", UriKind.Relative) };
        }
    }
}
