using System;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Session
{
    /// <summary>
    /// A write session: changes made to the model while it is open are written to the project file
    /// when it commits. Disposing without commit writes nothing.
    /// </summary>
    public interface IWriteSession : IDisposable
    {
        /// <summary>
        /// The project the session writes.
        /// </summary>
        IProjectContext ProjectContext { get; }

        /// <summary>
        /// Writes the model and checks out a new version.
        /// </summary>
        void Commit();
    }

    /// <summary>
    /// The transaction of a model action: the session it runs in.
    /// </summary>
    public interface ITransaction
    {
        /// <summary>
        /// The session.
        /// </summary>
        IWriteSession Session { get; }

        /// <summary>
        /// The project.
        /// </summary>
        IProjectContext ProjectContext { get; }
    }
}
