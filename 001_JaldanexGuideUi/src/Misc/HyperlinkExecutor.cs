using System;
using System.ComponentModel;
using System.Diagnostics;
using Jaldanex.Guide.Properties;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Misc
{
    /// <summary>
    /// Opens hyperlinks with the shell and reports a link that cannot be opened in an error dialog.
    /// </summary>
    public class HyperlinkExecutor : IHyperlinkExecutor
    {
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// Creates the executor; <paramref name="windowManager"/> shows the error dialog.
        /// </summary>
        public HyperlinkExecutor(IWindowManager windowManager)
        {
            _windowManager = windowManager;
        }

        /// <inheritdoc />
        public void Start(string hyperlink)
        {
            try
            {
                Process.Start(new ProcessStartInfo(hyperlink) { UseShellExecute = true });
            }
            catch (Exception e) when (e is Win32Exception || e is InvalidOperationException)
            {
                DialogUtils.ShowOkDialog(Resources.ContentViewModel_Title_OpenHyperlinkError, Resources.ContentViewModel_Error_OpenHyperlink,
                                         hyperlink, MessageType.Error, _windowManager);
            }
        }
    }
}
