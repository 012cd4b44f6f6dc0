using System;
using System.Collections.Generic;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// File system operations.
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Creates the folder and its parents; an existing folder is not an error.
        /// </summary>
        void CreateDirectory(string path);

        /// <summary>
        /// Creates a new, empty, uniquely named folder inside <paramref name="parentPath"/>; disposing
        /// the result deletes the folder with its content.
        /// </summary>
        TemporaryDirectory CreateTemporaryDirectory(string parentPath);

        /// <summary>
        /// Creates a new writable file, replacing an existing one.
        /// </summary>
        Stream CreateNewFileStream(string path);

        /// <summary>
        /// Removes every character that is not allowed in a file name.
        /// </summary>
        string RemoveInvalidCharactersFromPath(string path);

        /// <summary>
        /// The immediate subfolders of the folder, as full paths.
        /// </summary>
        IEnumerable<string> GetSubdirectories(string path);

        /// <summary>
        /// Deletes the folder; a missing folder is not an error.
        /// </summary>
        void DeleteDirectory(string path, bool recursive);

        /// <summary>
        /// Moves a folder to a new path.
        /// </summary>
        void MoveDirectory(string sourcePath, string destinationPath);
    }

    /// <summary>
    /// A temporary folder that is deleted with its content on <see cref="Dispose"/>.
    /// </summary>
    public sealed class TemporaryDirectory : IDisposable
    {
        /// <summary>
        /// Creates the folder at <paramref name="path"/>.
        /// </summary>
        public TemporaryDirectory(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The absolute path of the folder.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Deletes the folder with whatever it still holds.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(Path))
            {
                Directory.Delete(Path, true);
            }
        }
    }
}
