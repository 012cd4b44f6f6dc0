using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model
{
    /// <summary>
    /// Opens project folders and holds the open project.
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Opens the project folder (no project file: an empty project) and makes it the current one.
        /// </summary>
        IProjectContext Open(string folder);
    }

    /// <summary>
    /// The program's <see cref="IProjectService"/>; it also exports the current project context.
    /// </summary>
    [Export(typeof(IProjectService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProjectService : IProjectService
    {
        /// <summary>
        /// The open project, or null.
        /// </summary>
        [Export(typeof(IProjectContext))]
        public IProjectContext Current { get; private set; }

        /// <inheritdoc />
        public IProjectContext Open(string folder)
        {
            Current = ProjectContext.Open(folder);
            return Current;
        }
    }
}
