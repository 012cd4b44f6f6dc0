using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// The open project: its folder, model, types and database.
    /// </summary>
    public interface IProjectContext
    {
        /// <summary>
        /// The absolute project folder.
        /// </summary>
        string Location { get; }

        /// <summary>
        /// The project and its model.
        /// </summary>
        IProject Project { get; }

        /// <summary>
        /// The types of the project.
        /// </summary>
        ITypeManager TypeManager { get; }

        /// <summary>
        /// The state of the object database.
        /// </summary>
        IDatabaseView DatabaseView { get; }

        /// <summary>
        /// The log folder, &lt;Location&gt;/Logs (it may not exist yet).
        /// </summary>
        string GetLogsDirectory();

        /// <summary>
        /// The resource folder, &lt;Location&gt;/Resources, without a trailing separator.
        /// </summary>
        string GetResourceDirectory();

        /// <summary>
        /// Opens a write session; changes made in it are written when it commits.
        /// </summary>
        IWriteSession BeginWriteSession();
    }

    /// <summary>
    /// A project.
    /// </summary>
    public interface IProject
    {
        /// <summary>
        /// The project's model.
        /// </summary>
        IModule Model { get; }
    }
}
