/*
 * Implements IFileService on the local disk by forwarding each call to Directory, Path or
 * FileStream, keeping no state between calls; MEF exports it as one shared instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// <see cref="IFileService"/> on the local file system.
    /// </summary>
    [Export(typeof(IFileService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FileService : IFileService
    {
        /// <inheritdoc />
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <inheritdoc />
        public TemporaryDirectory CreateTemporaryDirectory(string parentPath)
        {
            // The parent is made absolute first, so TemporaryDirectory.Path is absolute even for a
            // relative parent; the "N" format gives 32 hex digits without dashes.
            return new TemporaryDirectory(Path.Combine(Path.GetFullPath(parentPath), "~tmp" + Guid.NewGuid().ToString("N")));
        }

        /// <inheritdoc />
        public Stream CreateNewFileStream(string path)
        {
            return new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        /// <inheritdoc />
        public string RemoveInvalidCharactersFromPath(string path)
        {
            // The explicit list removes these characters whatever the platform's own invalid set
            // holds; repeats in the array do no harm.
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            // Control characters go too, so "a:b/c" becomes "abc".
            return new string(path.Where(c => !invalid.Contains(c) && !char.IsControl(c)).ToArray());
        }

        /// <inheritdoc />
        public IEnumerable<string> GetSubdirectories(string path)
        {
            // ToList applies GetFullPath at once and hands callers a finished list.
            return Directory.GetDirectories(path).Select(Path.GetFullPath).ToList();
        }

        /// <inheritdoc />
        public void DeleteDirectory(string path, bool recursive)
        {
            // The check makes a missing folder a no-op; a non-empty folder with recursive false
            // still throws.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive);
            }
        }

        /// <inheritdoc />
        public void MoveDirectory(string sourcePath, string destinationPath)
        {
            Directory.Move(sourcePath, destinationPath);
        }
    }
}
