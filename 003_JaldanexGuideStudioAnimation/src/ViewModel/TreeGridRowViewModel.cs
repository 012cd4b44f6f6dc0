/*
 * Serves as the base row view model for the tree grid and holds the expanded, selected, hovered
 * and visible flags. Each flag is kept in a backing field and written through the base class's
 * SetProperty.
 */
using Jaldanex.Guide.Studio.Animation.Controls;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public abstract class TreeGridRowViewModel : Jaldanex.Guide.Ui.Mvvm.ViewModel, ISelectable
    {
        private bool _isExpanded;

        /// <inheritDoc/>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        private bool _isSelected;

        /// <inheritDoc/>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        private bool _isHovered;

        /// <inheritDoc/>
        public bool IsHovered
        {
            get { return _isHovered; }
            set { SetProperty(ref _isHovered, value); }
        }

        private bool _isVisible;

        /// <summary>
        /// If set to false, this element and all child elements will not be visible.   
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// Rows start visible, while the other three flags keep their default of false until they
        /// are set.
        /// </summary>
        protected TreeGridRowViewModel()
        {
            IsVisible = true;
        }
    }
}
