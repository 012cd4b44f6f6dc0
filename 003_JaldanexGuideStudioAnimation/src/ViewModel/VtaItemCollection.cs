using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The items of one kind of a configuration's animations, in model order. Model changes are
    /// applied on the dispatcher as single adds, removes and moves; removed items are disposed.
    /// </summary>
    internal class VtaItemCollection<TAnimation, TViewModel> : ObservableCollection<TViewModel>, IDisposable
        where TAnimation : class, IViewTransitionAnimation
        where TViewModel : class, IViewTransitionAnimationViewModel
    {
        private readonly IEnumerable<IViewTransitionAnimation> _animations;
        private readonly Func<TAnimation, TViewModel> _createItem;
        private readonly IDispatcher _dispatcher;
        private bool _disposed;

        /// <summary>
        /// Creates the items of the animations of <typeparamref name="TAnimation"/> and follows
        /// <paramref name="animations"/>.
        /// </summary>
        public VtaItemCollection(IEnumerable<IViewTransitionAnimation> animations, Func<TAnimation, TViewModel> createItem,
            IDispatcher dispatcher)
        {
            _animations = animations;
            _createItem = createItem;
            _dispatcher = dispatcher;
            Synchronize();
            if (_animations is INotifyCollectionChanged notifying)
            {
                notifying.CollectionChanged += OnAnimationsChanged;
            }
        }

        private void OnAnimationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _dispatcher.InvokeAsync(Synchronize);
        }

        private void Synchronize()
        {
            if (_disposed)
            {
                return;
            }

            var animations = _animations.OfType<TAnimation>().ToList();
            for (var i = Count - 1; i >= 0; i--)
            {
                var item = this[i];
                if (!animations.Contains(item.ViewTransitionAnimation))
                {
                    RemoveAt(i);
                    item.Dispose();
                }
            }

            for (var i = 0; i < animations.Count; i++)
            {
                var index = this.Select(item => item.ViewTransitionAnimation).IndexOf(animations[i]);
                if (index < 0)
                {
                    Insert(i, _createItem(animations[i]));
                }
                else if (index != i)
                {
                    Move(index, i);
                }
            }
        }

        /// <summary>
        /// Stops following the model; the items are disposed by their owner.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            if (_animations is INotifyCollectionChanged notifying)
            {
                notifying.CollectionChanged -= OnAnimationsChanged;
            }
        }
    }
}
