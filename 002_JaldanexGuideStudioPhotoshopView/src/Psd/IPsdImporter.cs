namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Reads a layered image file and writes the images of its layers.
    /// </summary>
    internal interface IPsdImporter
    {
        /// <summary>
        /// Reads <paramref name="psdFile"/> and writes one image per pixel layer into exactly one new
        /// subfolder of <paramref name="resourceFolder"/>. Throws when the file cannot be read.
        /// </summary>
        PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger);
    }
}
