using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// The texts of the Photoshop import, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The resource manager over Resources.resx.
        /// </summary>
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Jaldanex.Guide.Studio.Photoshop.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The culture the texts are read in; null is the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>"Photoshop document"</summary>
        public static string AssetDescription_Type_PSD => ResourceManager.GetString(nameof(AssetDescription_Type_PSD), Culture);

        /// <summary>"Layered Photoshop image (.psd): import it as widgets or generate its layer images"</summary>
        public static string AssetDescription_Type_PSD_Tooltip => ResourceManager.GetString(nameof(AssetDescription_Type_PSD_Tooltip), Culture);

        /// <summary>"Photoshop import"</summary>
        public static string Dialog_Import_Success_Title => ResourceManager.GetString(nameof(Dialog_Import_Success_Title), Culture);

        /// <summary>"'{0}' was imported. The layer images are in {1}. Log file: {2}"</summary>
        public static string Dialog_Import_Success_Content => ResourceManager.GetString(nameof(Dialog_Import_Success_Content), Culture);

        /// <summary>"Generate images"</summary>
        public static string Dialog_Generate_Success_Title => ResourceManager.GetString(nameof(Dialog_Generate_Success_Title), Culture);

        /// <summary>"The layer images of '{0}' were written to {1}. Log file: {2}"</summary>
        public static string Dialog_Generate_Success_Content => ResourceManager.GetString(nameof(Dialog_Generate_Success_Content), Culture);

        /// <summary>"Photoshop import failed"</summary>
        public static string Dialog_Fail_Title => ResourceManager.GetString(nameof(Dialog_Fail_Title), Culture);

        /// <summary>"'{0}' could not be imported. The details are in the log file {1}."</summary>
        public static string Dialog_Fail_Content => ResourceManager.GetString(nameof(Dialog_Fail_Content), Culture);

        /// <summary>"The temporary folder {0} must hold exactly one image folder, but holds none or several."</summary>
        public static string Import_Error_Multiple_Resource_Folders => ResourceManager.GetString(nameof(Import_Error_Multiple_Resource_Folders), Culture);

        /// <summary>"Moved the images from {0} to {1}."</summary>
        public static string Import_Moved_Resources => ResourceManager.GetString(nameof(Import_Moved_Resources), Culture);

        /// <summary>"The images could not be moved to {0}:"</summary>
        public static string Import_Error_Move_Resources => ResourceManager.GetString(nameof(Import_Error_Move_Resources), Culture);

        /// <summary>"Import succeeded."</summary>
        public static string Import_Success => ResourceManager.GetString(nameof(Import_Success), Culture);

        /// <summary>"Import failed."</summary>
        public static string Import_Fail => ResourceManager.GetString(nameof(Import_Fail), Culture);

        /// <summary>"Import into selected view"</summary>
        public static string AssetMenu_Import => ResourceManager.GetString(nameof(AssetMenu_Import), Culture);

        /// <summary>"Generate images"</summary>
        public static string AssetMenu_GenerateImages => ResourceManager.GetString(nameof(AssetMenu_GenerateImages), Culture);

        /// <summary>"Assets"</summary>
        public static string AssetComponent_Title => ResourceManager.GetString(nameof(AssetComponent_Title), Culture);
    }
}
