using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Preview of an event: its name, group and parameters, following the event's changes on the
    /// UI thread until disposed.
    /// </summary>
    internal class EventPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        private readonly IEvent _event;
        private readonly IDispatcher _dispatcher;
        private string _name;
        private string _group;
        private string _parameters;

        /// <summary>
        /// Creates the preview and starts following the event.
        /// </summary>
        public EventPreviewViewModel(IEvent evt, IProjectContext projectContext, IDispatcher dispatcher)
        {
            _event = evt;
            _dispatcher = dispatcher;
            Update();
            _event.PropertyChanged += OnEventChanged;
        }

        /// <summary>Gets the event's name.</summary>
        public string Name
        {
            get { return _name; }
            private set { SetProperty(ref _name, value); }
        }

        /// <summary>Gets the name of the event's group, or null.</summary>
        public string Group
        {
            get { return _group; }
            private set { SetProperty(ref _group, value); }
        }

        /// <summary>Gets the parameters as "name : type" list.</summary>
        public string Parameters
        {
            get { return _parameters; }
            private set { SetProperty(ref _parameters, value); }
        }

        /// <summary>
        /// Stops following the event.
        /// </summary>
        public void Dispose()
        {
            _event.PropertyChanged -= OnEventChanged;
        }

        private void OnEventChanged(object sender, PropertyChangedEventArgs e)
        {
            _dispatcher.InvokeAsync(Update);
        }

        private void Update()
        {
            Name = _event.Name;
            Group = _event.EventGroup?.Name;
            Parameters = string.Join(", ", _event.Parameters.Select(p => p.Name + " : " + p.TypeName));
        }
    }
}
