using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Asset
{
    /// <summary>
    /// Knows the registered asset types and finds the assets of a project.
    /// </summary>
    [Export]
    public class AssetRegistry
    {
        /// <summary>
        /// Creates the registry over every exported description.
        /// </summary>
        [ImportingConstructor]
        public AssetRegistry([ImportMany] IEnumerable<IAssetDescription> descriptions)
        {
            Descriptions = descriptions.ToList();
        }

        /// <summary>
        /// The registered asset types.
        /// </summary>
        public IReadOnlyList<IAssetDescription> Descriptions { get; }

        /// <summary>
        /// Every file under the project's resource folder with a registered extension, ordered by
        /// path; none when the folder does not exist.
        /// </summary>
        public IEnumerable<IAsset> GetAssets(IProjectContext projectContext)
        {
            string folder = projectContext.GetResourceDirectory();
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<IAsset>();
            }
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .OrderBy(file => file, StringComparer.OrdinalIgnoreCase)
                .Select(file => new { file, description = Descriptions.FirstOrDefault(d => d.Extensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase)) })
                .Where(f => f.description != null)
                .Select(f => (IAsset) new Asset(Path.GetRelativePath(projectContext.Location, f.file), f.description))
                .ToList();
        }
    }
}
