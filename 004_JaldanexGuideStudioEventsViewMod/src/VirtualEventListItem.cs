using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// One entry of the events list. Its row view model is built once, on first demand, so only the
    /// rows the list shows are filled.
    /// </summary>
    internal class VirtualEventListItem : INotifyPropertyChanged, IDisposable
    {
        private readonly Func<IEvent, EventViewModel> _createData;
        private readonly IDispatcher _dispatcher;
        private Task<EventViewModel> _loading;
        private EventViewModel _data;

        /// <summary>
        /// Raised when <see cref="Data"/> or <see cref="IsLoaded"/> changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates the entry of <paramref name="evt"/>; <paramref name="createData"/> builds and fills its row.
        /// </summary>
        public VirtualEventListItem(IEvent evt, Func<IEvent, EventViewModel> createData, IDispatcher dispatcher)
        {
            Event = evt;
            _createData = createData;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// The listed event.
        /// </summary>
        public IEvent Event { get; }

        /// <summary>
        /// True once <see cref="Data"/> is built and filled.
        /// </summary>
        public bool IsLoaded => _data != null;

        /// <summary>
        /// The row view model; reading it before it is loaded starts the load and gives null.
        /// </summary>
        public EventViewModel Data
        {
            get
            {
                if (_data == null)
                {
                    GetDataAsync().FireAndForget();
                }

                return _data;
            }
        }

        /// <summary>
        /// Gives the row view model, building it on the UI thread the first time.
        /// </summary>
        public Task<EventViewModel> GetDataAsync()
        {
            return _loading ?? (_loading = LoadAsync());
        }

        private async Task<EventViewModel> LoadAsync()
        {
            EventViewModel data = null;
            await _dispatcher.InvokeAsync(() => data = _createData(Event));
            _data = data;
            OnPropertyChanged(nameof(Data));
            OnPropertyChanged(nameof(IsLoaded));
            return data;
        }

        /// <summary>
        /// Gives the event's name, by which the list is sorted.
        /// </summary>
        public override string ToString()
        {
            return Event.Name;
        }

        /// <summary>
        /// Disposes the row, if built.
        /// </summary>
        public void Dispose()
        {
            _data?.Dispose();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
