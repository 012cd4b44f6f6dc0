using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Workbench.Selection
{
    /// <summary>
    /// The selected model parts, the last selected first.
    /// </summary>
    public sealed class ModelSelection : IEnumerable<IModelPart>
    {
        private readonly IReadOnlyList<IModelPart> _parts;

        private ModelSelection(IReadOnlyList<IModelPart> parts)
        {
            _parts = parts;
        }

        /// <summary>
        /// The selection of nothing.
        /// </summary>
        public static ModelSelection Empty { get; } = new ModelSelection(new IModelPart[0]);

        /// <summary>
        /// The selection of <paramref name="parts"/>; null parts are left out.
        /// </summary>
        public static ModelSelection FromParts(params IModelPart[] parts)
        {
            var selected = (parts ?? new IModelPart[0]).Where(p => p != null).ToList();
            return selected.Count == 0 ? Empty : new ModelSelection(selected);
        }

        /// <summary>
        /// Enumerates the selected parts.
        /// </summary>
        public IEnumerator<IModelPart> GetEnumerator()
        {
            return _parts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
