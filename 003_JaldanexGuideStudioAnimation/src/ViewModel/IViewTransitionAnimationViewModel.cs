using System;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// One transition animation in a list of the VTA panel.
    /// </summary>
    internal interface IViewTransitionAnimationViewModel : IViewModel, IDisposable
    {
        /// <summary>
        /// The animation shown.
        /// </summary>
        IViewTransitionAnimation ViewTransitionAnimation { get; }

        /// <summary>
        /// How the name is being edited; the neutral value when it is not.
        /// </summary>
        RenameMode RenameMode { get; set; }

        /// <summary>
        /// Asks the item's view to take the keyboard focus.
        /// </summary>
        FocusTrigger FocusTrigger { get; }

        /// <summary>
        /// Reads the animation's position among its kind again.
        /// </summary>
        void UpdateOrder();

        /// <summary>
        /// Gives the animation a condition.
        /// </summary>
        ICommand AddCondition { get; }

        /// <summary>
        /// Removes the animation's condition.
        /// </summary>
        ICommand DeleteCondition { get; }
    }

    /// <summary>An entry animation item.</summary>
    internal interface IEntryAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    /// <summary>An exit animation item.</summary>
    internal interface IExitAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    /// <summary>A change animation item.</summary>
    internal interface IChangeAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    /// <summary>A popup-on animation item.</summary>
    internal interface IPopupOnAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    /// <summary>A popup-off animation item.</summary>
    internal interface IPopupOffAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }
}
