using System;
using System.IO;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Tests.Support
{
    /// <summary>
    /// A project folder in a temporary directory, opened as a project; deleted on dispose.
    /// </summary>
    public sealed class ProjectFixture : IDisposable
    {
        private readonly TemporaryDirectory _folder;

        /// <summary>
        /// Creates the folder, writes <paramref name="projectJson"/> as its project file when given, and opens it.
        /// </summary>
        public ProjectFixture(string projectJson = null)
        {
            _folder = new TemporaryDirectory(Path.Combine(Path.GetTempPath(), "jgs-test-" + Guid.NewGuid().ToString("N")));
            if (projectJson != null)
            {
                File.WriteAllText(FilePath, projectJson);
            }

            Context = ProjectContext.Open(Folder);
        }

        /// <summary>
        /// The project folder.
        /// </summary>
        public string Folder => _folder.Path;

        /// <summary>
        /// The project file.
        /// </summary>
        public string FilePath => Path.Combine(Folder, ProjectDatabase.FileName);

        /// <summary>
        /// The open project.
        /// </summary>
        public ProjectContext Context { get; }

        /// <summary>
        /// The project's model.
        /// </summary>
        public Module Module => (Module)Context.Project.Model;

        /// <summary>
        /// Opens the folder again, as a restart would.
        /// </summary>
        public ProjectContext Reopen()
        {
            return ProjectContext.Open(Folder);
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        public void Dispose()
        {
            _folder.Dispose();
        }
    }
}
