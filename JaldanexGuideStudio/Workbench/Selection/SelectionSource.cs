namespace Jaldanex.Guide.Studio.Workbench.Selection
{
    /// <summary>
    /// Names who published a selection; sources are compared by reference.
    /// </summary>
    public sealed class SelectionSource
    {
        /// <summary>
        /// Creates a source named <paramref name="name"/>.
        /// </summary>
        public SelectionSource(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The name of the source.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The selection sources of the Studio's parts and services.
    /// </summary>
    public static class DefaultSelectionSources
    {
        /// <summary>
        /// The transition animation panel.
        /// </summary>
        public static readonly SelectionSource VtaComponent = new SelectionSource("VtaComponent");

        /// <summary>
        /// The animation editor.
        /// </summary>
        public static readonly SelectionSource AnimationEditor = new SelectionSource("AnimationEditor");

        /// <summary>
        /// The events panel.
        /// </summary>
        public static readonly SelectionSource EventComponent = new SelectionSource("EventComponent");

        /// <summary>
        /// A jump to an element.
        /// </summary>
        public static readonly SelectionSource Navigation = new SelectionSource("Navigation");
    }
}
