using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Control
{
    /// <summary>
    /// What a name editor commits: the new name and how to rename.
    /// </summary>
    public class RenameInfo
    {
        /// <summary>
        /// Creates the commit of <paramref name="name"/> in <paramref name="mode"/>.
        /// </summary>
        public RenameInfo(string name, RenameMode mode)
        {
            Name = name;
            Mode = mode;
        }

        /// <summary>
        /// The new name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// How to rename.
        /// </summary>
        public RenameMode Mode { get; }
    }
}
