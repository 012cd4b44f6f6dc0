using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Data;

using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// The entries of the module's events: it adds and removes entries as the events change.
    /// </summary>
    internal class VirtualEventList : ObservableCollection<VirtualEventListItem>, IDisposable
    {
        private readonly IList<IEvent> _events;
        private readonly Func<IEvent, EventViewModel> _createData;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Creates the list over <paramref name="events"/>, a collection that notifies its changes.
        /// </summary>
        public VirtualEventList(IList<IEvent> events, Func<IEvent, EventViewModel> createData, IDispatcher dispatcher)
        {
            _events = events;
            _createData = createData;
            _dispatcher = dispatcher;
            Update();
            ((INotifyCollectionChanged) _events).CollectionChanged += OnEventsChanged;
        }

        /// <summary>
        /// Creates a new view over the list, for sorting and filtering.
        /// </summary>
        public ListCollectionView CreateView()
        {
            return new ListCollectionView(this);
        }

        private void OnEventsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            // Entries of removed events go; events without an entry get one. The view sorts, so the
            // order here does not matter.
            foreach (VirtualEventListItem item in this.Where(i => !_events.Contains(i.Event)).ToList())
            {
                Remove(item);
                item.Dispose();
            }

            foreach (IEvent evt in _events.Where(e => this.All(i => i.Event != e)).ToList())
            {
                Add(new VirtualEventListItem(evt, _createData, _dispatcher));
            }
        }

        /// <summary>
        /// Stops following the events and disposes the entries.
        /// </summary>
        public void Dispose()
        {
            ((INotifyCollectionChanged) _events).CollectionChanged -= OnEventsChanged;
            foreach (VirtualEventListItem item in this)
            {
                item.Dispose();
            }
        }
    }
}
