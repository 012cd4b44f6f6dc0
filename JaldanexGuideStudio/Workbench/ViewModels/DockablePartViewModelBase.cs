using System;
using System.Collections.Generic;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    /// <summary>
    /// Base of the parts the workbench shows. A part registers the services through which the workbench
    /// reaches it (selection producer and consumer, focus).
    /// </summary>
    public abstract class DockablePartViewModelBase : ViewModel, IDisposable
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private string _title;
        private bool _isDisposed;

        /// <summary>
        /// Creates the part with the id <paramref name="partId"/>.
        /// </summary>
        protected DockablePartViewModelBase(WorkbenchPartId partId)
        {
            PartId = partId;
        }

        /// <summary>
        /// The id of the part.
        /// </summary>
        public WorkbenchPartId PartId { get; }

        /// <summary>
        /// The title shown on the part.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// The service of type <typeparamref name="T"/> that the part registered, or null.
        /// </summary>
        public T GetService<T>() where T : class
        {
            return _services.TryGetValue(typeof(T), out var service) ? (T)service : null;
        }

        /// <summary>
        /// Registers <paramref name="service"/> as the part's service of type <typeparamref name="T"/>.
        /// </summary>
        protected void RegisterService<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Disposes the part once.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases what the part holds; the services are dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _services.Clear();
            }
        }
    }
}
