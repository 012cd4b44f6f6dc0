using System;
using System.Windows.Input;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;

using Prism.Commands;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Navigates the panel to the event of a model part. When the filter hides the event, it offers
    /// to reset the filter or to open the event in a new panel instead.
    /// </summary>
    internal class NavigateToFilteredViewModel : Ui.Mvvm.ViewModel
    {
        private readonly Func<IModelPart, bool> _isShown;
        private readonly Action<IModelPart> _navigateTo;
        private readonly Action<string> _resetFilter;
        private readonly Action<IModelPart> _openInNew;
        private IModelPart _hiddenPart;

        /// <summary>
        /// Creates the navigation; <paramref name="isShown"/> tells whether the filter shows a part's event.
        /// </summary>
        public NavigateToFilteredViewModel(Func<IModelPart, bool> isShown, Action<IModelPart> navigateTo,
            Action<string> resetFilter, Action<IModelPart> openInNew)
        {
            _isShown = isShown;
            _navigateTo = navigateTo;
            _resetFilter = resetFilter;
            _openInNew = openInNew;
            ResetFilterCommand = new DelegateCommand(ResetFilterAndNavigate);
            OpenInNewCommand = new DelegateCommand(OpenInNew);
        }

        /// <summary>
        /// The part whose event the filter hides, while the choice is offered; else null.
        /// </summary>
        public IModelPart HiddenPart
        {
            get => _hiddenPart;
            private set
            {
                if (SetProperty(ref _hiddenPart, value))
                {
                    OnPropertyChanged(nameof(IsHidden));
                    OnPropertyChanged(nameof(Message));
                }
            }
        }

        /// <summary>
        /// True while the choice is offered.
        /// </summary>
        public bool IsHidden => HiddenPart != null;

        /// <summary>
        /// Tells which event the filter hides.
        /// </summary>
        public string Message => HiddenPart == null
            ? null
            : string.Format(Resources.EventComponent_HiddenEvent, HiddenPart.GetNearest<IEvent>().Name);

        /// <summary>
        /// Clears the filter and navigates to the hidden event.
        /// </summary>
        public ICommand ResetFilterCommand { get; }

        /// <summary>
        /// Opens the hidden event in a new panel.
        /// </summary>
        public ICommand OpenInNewCommand { get; }

        /// <summary>
        /// Navigates to the event of <paramref name="part"/>, or offers the choice when the filter
        /// hides it. A part outside any event is ignored.
        /// </summary>
        public void Navigate(IModelPart part)
        {
            if (part.GetNearest<IEvent>() == null)
            {
                return;
            }

            if (_isShown(part))
            {
                HiddenPart = null;
                _navigateTo(part);
            }
            else
            {
                HiddenPart = part;
            }
        }

        private void ResetFilterAndNavigate()
        {
            IModelPart part = HiddenPart;
            HiddenPart = null;
            _resetFilter(string.Empty);
            _navigateTo(part);
        }

        private void OpenInNew()
        {
            IModelPart part = HiddenPart;
            HiddenPart = null;
            _openInNew(part);
        }
    }
}
