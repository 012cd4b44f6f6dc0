using System;
using System.Collections.Specialized;

namespace Jaldanex.Guide.Studio.Utilities
{
    /// <summary>
    /// Moves a collection-changed handler from one source to another.
    /// </summary>
    public static class NotificationService
    {
        /// <summary>
        /// Unhooks <paramref name="handler"/> from the collection of <paramref name="oldSource"/> and hooks it to
        /// the collection of <paramref name="newSource"/>; a null side is skipped.
        /// </summary>
        public static void Register<TSource>(TSource oldSource, TSource newSource,
            Func<TSource, INotifyCollectionChanged> collection, NotifyCollectionChangedEventHandler handler)
        {
            if (oldSource != null)
            {
                collection(oldSource).CollectionChanged -= handler;
            }

            if (newSource != null)
            {
                collection(newSource).CollectionChanged += handler;
            }
        }
    }
}
