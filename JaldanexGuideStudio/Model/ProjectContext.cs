/*
 * Holds one open project folder: the constructor loads the module from the project file, and write
 * sessions decide when it is saved. Sessions nest through a counter under a lock, and the first
 * one starts ModelChangeLog. Only when that outermost session closes is the log stopped; on
 * commit, the file is also saved, the version number rises by one and CheckedOutVersionChanged is
 * raised. FindReferences scans the in-memory model, not the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;
using Version = Jaldanex.Guide.Studio.ObjectDatabase.Version;

namespace Jaldanex.Guide.Studio.Model
{
    /// <summary>
    /// An open project folder: the model read from its project file, written back on each commit.
    /// </summary>
    public class ProjectContext : IProjectContext, IDatabaseView
    {
        /// <summary>
        /// Guards the session counter, the version and the save.
        /// </summary>
        private readonly object _lock = new object();
        private readonly Module _module;
        /// <summary>
        /// Version numbers restart at 0 each time a project is opened.
        /// </summary>
        private IVersion _version = new Version(0);
        private int _openSessions;

        private ProjectContext(string location)
        {
            Location = location;
            // Location must be set first, because FilePath is built from it.
            _module = ProjectDatabase.Load(FilePath);
            Project = new Project(_module);
        }

        /// <summary>
        /// Opens the project in <paramref name="folder"/>; a folder without project file gives an empty project.
        /// </summary>
        public static ProjectContext Open(string folder)
        {
            // The folder is made absolute and stripped of any trailing separator, so Location and
            // the paths combined from it have one form.
            return new ProjectContext(Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)));
        }

        /// <summary>
        /// The project file.
        /// </summary>
        public string FilePath => Path.Combine(Location, ProjectDatabase.FileName);

        /// <inheritdoc />
        public string Location { get; }

        /// <inheritdoc />
        public IProject Project { get; }

        /// <inheritdoc />
        public ITypeManager TypeManager => BuiltInTypes.Manager;

        /// <inheritdoc />
        public IDatabaseView DatabaseView => this;

        /// <inheritdoc />
        public IVersion CheckedOutVersion => _version;

        /// <inheritdoc />
        public event EventHandler CheckedOutVersionChanged;

        /// <inheritdoc />
        public string GetLogsDirectory()
        {
            return Path.Combine(Location, "Logs");
        }

        /// <inheritdoc />
        public string GetResourceDirectory()
        {
            return Path.Combine(Location, "Resources");
        }

        /// <inheritdoc />
        public IWriteSession BeginWriteSession()
        {
            lock (_lock)
            {
                _openSessions++;
                if (_openSessions == 1)
                {
                    ModelChangeLog.Start();
                }

                // Only the session that raised the count to 1 is outermost; it alone decides
                // whether all nested work is committed or discarded.
                return new WriteSession(this, _openSessions == 1);
            }
        }

        /// <inheritdoc />
        public IEnumerable<ReferencePart> FindReferences(IModelPart referenced)
        {
            // Every value of every element is searched, including values inside model values and
            // lists; each occurrence yields one ReferencePart, and ToList takes a snapshot.
            return _module.SelfAndDescendants().SelectMany(e => e.Values.SelectMany(v => ReferencedElements(v.Value))
                .Where(target => Equals(target, referenced))
                .Select(target => new ReferencePart(e, target))).ToList();
        }

        private static IEnumerable<ModelElement> ReferencedElements(object value)
        {
            switch (value)
            {
                case ModelElement element:
                    return new[] { element };
                case ModelValue modelValue:
                    return ReferencedElements(modelValue.Value);
                case IList list:
                    return list.Cast<object>().SelectMany(ReferencedElements);
                default:
                    return Enumerable.Empty<ModelElement>();
            }
        }

        private void Close(bool commit, bool outermost)
        {
            lock (_lock)
            {
                _openSessions--;
                // An inner session's commit or disposal only lowers the count; its changes stay
                // pending until the outermost session closes.
                if (!outermost)
                {
                    return;
                }

                ModelChangeLog.Stop(!commit);
                if (!commit)
                {
                    return;
                }

                // If saving throws, the version stays unchanged and no event is raised, although
                // the change log has already been stopped.
                ProjectDatabase.Save(_module, FilePath);
                _version = new Version(_version.Number + 1);
            }

            // Raised outside the lock and only after a committed save, so handlers already see the
            // new CheckedOutVersion.
            CheckedOutVersionChanged?.Invoke(this, EventArgs.Empty);
        }

        private sealed class WriteSession : IWriteSession
        {
            private readonly ProjectContext _owner;
            private readonly bool _outermost;
            /// <summary>
            /// Makes closing happen once, so a Dispose after Commit in a using block does nothing,
            /// while Dispose alone takes the uncommitted path.
            /// </summary>
            private bool _closed;

            public WriteSession(ProjectContext owner, bool outermost)
            {
                _owner = owner;
                _outermost = outermost;
            }

            public IProjectContext ProjectContext => _owner;

            public void Commit()
            {
                Close(true);
            }

            public void Dispose()
            {
                Close(false);
            }

            private void Close(bool commit)
            {
                if (_closed)
                {
                    return;
                }

                _closed = true;
                _owner.Close(commit, _outermost);
            }
        }
    }
}
