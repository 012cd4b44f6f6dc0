using System.Runtime.InteropServices;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Native Windows functions.
    /// </summary>
    public static class WinApi
    {
        /// <summary>
        /// Compares two strings in the natural order used by the Windows shell.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "StrCmpLogicalW", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
