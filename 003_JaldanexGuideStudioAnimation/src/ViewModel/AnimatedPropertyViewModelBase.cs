using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.TargetTypes;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Base-view model for a selected element which target an animation.
    /// </summary>
    internal abstract class AnimatedPropertyViewModelBase : AnimationTreeGridRowViewModel, IDisposable
    {
        protected readonly IProjectContext ProjectContext;

        private string _displayName;

        /// <summary>
        /// Flag if edit actions should be show, for this element (used e.g. for Audio element)
        /// </summary>
        public abstract bool ShowEditActions { get; }

        /// <summary>
        /// Key to an icon resource which is shown next to the element in the list view
        /// </summary>
        public abstract string IconKey { get; }

        /// <summary>
        /// List of curves applied to the target property
        /// </summary>
        public ObservableCollection<AnimationCurveViewModel> Curves { get; }

        /// <summary>
        /// The base element, which animations should be attached.
        /// </summary>
        public IWidget AnimationContainer { get; }

        /// <summary>
        /// Path to the target property of the element which should be animated.
        /// </summary>
        public ModelValue AnimationTarget { get; }

        public string DisplayName
        {
            get { return _displayName; }
            protected set { SetProperty(ref _displayName, value, nameof(DisplayName)); }
        }

        public ICommand EditAnimationCurveCommand { get; protected set; }

        public IEnumerable<IMenuItemViewModel> CompatibleCurves { get; protected set; }

        /// <summary>
        /// Curves are copied into a new collection; later changes to the passed sequence are not
        /// seen.
        /// </summary>
        protected AnimatedPropertyViewModelBase(
            IProjectContext projectContext,
            IWidget animationContainer,
            ModelValue animationTarget,
            IEnumerable<AnimationCurveViewModel> curves)
        {
            ProjectContext = projectContext;
            AnimationContainer = animationContainer;
            AnimationTarget = animationTarget;
            Curves = new ObservableCollection<AnimationCurveViewModel>(curves);

            // Curves get this row as parent so lookups up the view model tree reach it.
            SetParent();

            // Rows open expanded so their curves show at once.
            IsExpanded = true;
        }

        private void SetParent()
        {
            foreach (var c in Curves)
            {
                c.Parent = this;
            }
        }

        /// <summary>
        /// Only the parent link is cut; curves keep their parent reference to this row.
        /// </summary>
        public virtual void Dispose()
        {
            Parent = null;
        }
    }
}
