using System;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// The preview shown beside the results; disposed when another preview replaces it.
    /// </summary>
    public interface ISearchPreviewViewModel : IDisposable
    {
    }
}
