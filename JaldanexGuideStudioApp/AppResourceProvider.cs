using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.App
{
    /// <summary>
    /// Provides the application's dictionary: the search views and the element list.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    public class AppResourceProvider : IResourceProvider
    {
        /// <inheritdoc />
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[] { new Uri("/Jaldanex.Guide.Studio.App;component/Views/AppResources.xaml", UriKind.Relative) };
        }
    }
}
