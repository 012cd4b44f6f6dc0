using System.Diagnostics;

namespace Jaldanex.Guide.Ui.Tools.Binding
{
    /// <summary>
    /// A handler for data binding errors in the Guide UI code
    /// </summary>
    public static class DataBindingErrorHandler
    {
        /// <summary>
        /// Installs the DataBindingErrorHandler.
        /// This method is only available when compiled in DEBUG mode.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Install()
        {
#if DEBUG
            var debugListener = new DataBindingErrorListener();
            PresentationTraceSources.DataBindingSource.Listeners.Add(debugListener);
#endif
        }
    }
}
