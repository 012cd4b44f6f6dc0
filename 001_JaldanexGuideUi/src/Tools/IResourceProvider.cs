using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Provides the uris of resources.
    /// </summary>
    public interface IResourceProvider
    {
        /// <summary>
        /// Gets the uris of the provided resources.
        /// </summary>
        /// <returns>Enumerable of resource uris.</returns>
        IEnumerable<Uri> GetResourceUris();
    }
}
