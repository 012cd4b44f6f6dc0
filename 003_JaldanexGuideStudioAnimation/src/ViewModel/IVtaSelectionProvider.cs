namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Holds the one animation item selected across all lists of the VTA panel.
    /// </summary>
    internal interface IVtaSelectionProvider
    {
        /// <summary>
        /// The selected item, or null.
        /// </summary>
        IViewTransitionAnimationViewModel SelectedItem { get; set; }
    }
}
