using System;
using System.Collections.Specialized;

namespace Jaldanex.Guide.Ui.Virtualization
{
    /// <summary>
    /// Defines an interface of an list adapter.
    /// </summary>
    internal interface IListAdapter : IDisposable, INotifyCollectionChanged
    {
        /// <summary>
        /// The item at the specified index.
        /// </summary>
        object this[int index] { get; }

        /// <summary>
        /// The number of items in the list.
        /// </summary>
        int Count { get; }
    }
}
