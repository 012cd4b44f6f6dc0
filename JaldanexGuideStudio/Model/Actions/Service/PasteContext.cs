using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>
    /// Where to paste: beside <see cref="TargetElement"/> in the project <see cref="ProjectContext"/>.
    /// </summary>
    public class PasteContext
    {
        /// <summary>
        /// The element the copy goes beside.
        /// </summary>
        public IModelElement TargetElement { get; set; }

        /// <summary>
        /// The project pasted into.
        /// </summary>
        public IProjectContext ProjectContext { get; set; }
    }
}
