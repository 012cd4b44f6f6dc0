namespace Jaldanex.Guide.Studio.Mvvm
{
    /// <summary>
    /// The rename state of an item; any value but <see cref="None"/> opens the item's name editor.
    /// </summary>
    public enum RenameMode
    {
        /// <summary>
        /// Not renaming.
        /// </summary>
        None = 0,

        /// <summary>
        /// Renames the element only.
        /// </summary>
        Rename = 1,

        /// <summary>
        /// Renames the element only (same as <see cref="Rename"/>).
        /// </summary>
        LocalRename = Rename,

        /// <summary>
        /// Renames the element and replaces the old name where scripts refer to it.
        /// </summary>
        GlobalRename = 2,

        /// <summary>
        /// Renames the element and replaces the old name where scripts refer to it (same as <see cref="GlobalRename"/>).
        /// </summary>
        GlobalReplaceRenameSymbol = GlobalRename,

        /// <summary>
        /// Renames the element only, with the editor brought into the middle of the view (a new element).
        /// </summary>
        StartRenameInCenter = 3
    }
}
