using System;

namespace Jaldanex.Guide.Studio.Workbench.Selection
{
    /// <summary>
    /// A part service that publishes the part's selection; the workbench hands it to the other parts.
    /// </summary>
    public interface ISelectionProducer
    {
        /// <summary>
        /// Who publishes.
        /// </summary>
        SelectionSource Source { get; }

        /// <summary>
        /// The last published selection.
        /// </summary>
        ModelSelection Selection { get; }

        /// <summary>
        /// Raised on every publication.
        /// </summary>
        event EventHandler SelectionChanged;
    }

    /// <summary>
    /// A part service that follows the selections published by the other parts.
    /// </summary>
    public interface ISelectionConsumer
    {
        /// <summary>
        /// Called with every selection that <paramref name="source"/> published.
        /// </summary>
        void UpdateSelection(SelectionSource source, ModelSelection selection);
    }

    /// <summary>
    /// Publishes a part's selection: every assignment of <see cref="Selection"/> is published.
    /// </summary>
    public class SelectionProducer : ISelectionProducer
    {
        private ModelSelection _selection = ModelSelection.Empty;

        /// <summary>
        /// Creates a producer publishing as <paramref name="source"/>.
        /// </summary>
        public SelectionProducer(SelectionSource source)
        {
            Source = source;
        }

        /// <inheritdoc />
        public SelectionSource Source { get; }

        /// <summary>
        /// The last published selection; setting it publishes the value (null publishes the empty selection).
        /// </summary>
        public ModelSelection Selection
        {
            get { return _selection; }
            set
            {
                _selection = value ?? ModelSelection.Empty;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public event EventHandler SelectionChanged;
    }
}
