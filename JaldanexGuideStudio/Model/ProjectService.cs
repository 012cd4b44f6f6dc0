using System;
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
        /// The open project, or null.
        /// </summary>
        IProjectContext Current { get; }

        /// <summary>
        /// Raised after a project was opened.
        /// </summary>
        event EventHandler CurrentChanged;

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
        /// <inheritdoc />
        [Export(typeof(IProjectContext))]
        public IProjectContext Current { get; private set; }

        /// <inheritdoc />
        public event EventHandler CurrentChanged;

        /// <inheritdoc />
        public IProjectContext Open(string folder)
        {
            Current = ProjectContext.Open(folder);
            CurrentChanged?.Invoke(this, EventArgs.Empty);
            return Current;
        }
    }
}
