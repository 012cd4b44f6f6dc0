/*
 * Runs a PSD asset through an ordered pipeline of steps, either for a full widget import or for
 * image generation only. PerformImport creates the logs directory, a temporary directory under the
 * project and a UTF-8 log file. It then passes one shared ImportProgressStatus to each step in
 * turn, and any step that returns false stops the run. The import step writes resources into the
 * temporary directory, the move step relocates its single subfolder next to the PSD, and the
 * widget step builds and positions the tree. The outcome is logged and reported in a dialog queued
 * through the dispatcher.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using System.IO;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IPsdImportController))]
    internal class PsdImportController : IPsdImportController
    {
        private readonly IPsdImporter _importer;
        private readonly IFileService _fileService;
        private readonly IWidgetTreeBuilder _widgetTreeBuilder;
        private readonly IDispatcher _dispatcher;
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// The MEF container supplies every dependency through this constructor; the class itself
        /// is exported under IPsdImportController.
        /// </summary>
        [ImportingConstructor]
        public PsdImportController(IPsdImporter importer, IFileService fileService, IWidgetTreeBuilder widgetTreeBuilder, IDispatcher dispatcher, IWindowManager windowManager)
        {
            _importer = importer;
            _fileService = fileService;
            _widgetTreeBuilder = widgetTreeBuilder;
            _dispatcher = dispatcher;
            _windowManager = windowManager;
        }

        /// <summary>
        /// Mutable state for one run. PerformImport fills the paths and logger before the first
        /// step, the import step sets Document, the move step sets FinalResourceFolder and the
        /// widget step sets Widget. A step may only read fields set by steps ordered before it.
        /// </summary>
        private class ImportProgressStatus
        {
            public bool Success { get; set; }
            public PsdDocument Document { get; set; }
            public string AssetFile { get; set; }
            public string ResourceFolderBasePath { get; set; }
            public string TemporaryResourceFolder { get; set; }
            public string FinalResourceFolder { get; set; }
            public IWidget Widget { get; set; }
            public string LogFile { get; set; }
            public StreamLogger Logger { get; set; }
            public IProjectContext ProjectContext { get; set; }
        }

        /// <summary>
        /// Writes each message as one UTF-8 line to the given stream; Dispose flushes before
        /// disposing so buffered lines reach the log file.
        /// </summary>
        private class StreamLogger : IPsdImportLogger, IDisposable
        {
            private readonly StreamWriter _stream;

            public StreamLogger(Stream stream)
            {
                _stream = new StreamWriter(stream, Encoding.UTF8);
            }

            public void Dispose()
            {
                _stream.Flush();
                _stream.Dispose();
            }

            public void Log(string message)
            {
                _stream.WriteLine(message);
            }
        }

        /// <summary>
        /// Steps run in the given order, and none runs after a failing one. On failure the failure
        /// dialog is shown and the status returns with Success still false, while the using blocks
        /// still dispose the logger, the log stream and the temporary directory.
        /// </summary>
        private ImportProgressStatus PerformImport(IProjectContext projectContext, IAsset asset, params Func<ImportProgressStatus, bool> [] steps)
        {
            ImportProgressStatus progress = new ImportProgressStatus { Success = false };
            var projectPath = projectContext.Location;
            var logPath = projectContext.GetLogsDirectory();
            _fileService.CreateDirectory(logPath);
            var psdFile = Path.Combine(projectPath, asset.Path);
            var logFile = CreateLogFileName(logPath);
            using (var resourceDir = _fileService.CreateTemporaryDirectory(projectPath))
            using (var logFileStream = _fileService.CreateNewFileStream(logFile))
            using (var logger = new StreamLogger(logFileStream))
            {
                progress.ProjectContext = projectContext;
                progress.AssetFile = psdFile;
                // The ?? guards a null from GetDirectoryName, so the base path falls back to the
                // project path itself.
                progress.ResourceFolderBasePath = Path.Combine(projectPath, Path.GetDirectoryName(asset.Path) ?? string.Empty);
                progress.TemporaryResourceFolder = resourceDir.Path;
                progress.LogFile = logFile;
                progress.Logger = logger;

                // The logger stays open across all steps, so the success and failure helpers can
                // still write to it; they must run inside this block.
                foreach (var step in steps)
                {
                    bool ok = step(progress);
                    if (!ok)
                    {
                        ShowFailureDialog(psdFile, logFile, logger);
                        return progress;
                    }
                }
            }
            // Success is set only after every step returned true and the using blocks have
            // disposed, so the log is complete when callers see the result.
            progress.Success = true;
            return progress;
        }

        public IWidget Import(IProjectContext projectContext, IAsset asset, int x, int y)
        {
            // Order matters: the widget step needs the Document from the import step. The success
            // step always returns true, so it is last and runs only when everything before it
            // succeeded. x and y are captured in the step's closure.
            var progress = PerformImport(projectContext, asset,
                    ImportFileStep,
                    MoveResourcesStep,
                    CreateWidgetTreeStep(x, y),
                    ShowSuccessDialogStep(Resources.Dialog_Import_Success_Title, Resources.Dialog_Import_Success_Content));
            // A failed run yields null rather than a partially built widget.
            return progress.Success ? progress.Widget : null;
        }

        public bool GenerateImages(IProjectContext projectContext, IAsset asset)
        {
            var progress = PerformImport(projectContext, asset,
                    ImportFileStep,
                    MoveResourcesStep,
                    ShowSuccessDialogStep(Resources.Dialog_Generate_Success_Title, Resources.Dialog_Generate_Success_Content));
            return progress.Success;
        }

        /// <summary>
        /// ImportFile converts any exception into log lines and null, so a thrown import error
        /// becomes a false step result.
        /// </summary>
        private bool ImportFileStep(ImportProgressStatus status)
        {
            status.Document = ImportFile(status.AssetFile, status.TemporaryResourceFolder, status.Logger);
            return status.Document != null;
        }

        private bool MoveResourcesStep(ImportProgressStatus status)
        {
            // A null result covers zero or several temporary subfolders as well as a failed delete
            // or move.
            status.FinalResourceFolder = MoveResources(status.TemporaryResourceFolder, status.ResourceFolderBasePath, status.Logger);
            return status.FinalResourceFolder != null;
        }

        private Func<ImportProgressStatus, bool> CreateWidgetTreeStep(int x, int y)
        {
            return (status) =>
            {
                // The asset path is absolute here; for example, "C:\P\Res\Icons\a.psd" with
                // resource directory "C:\P\Res" gives "Icons".
                string assetSubfolder = GetRelativeAssetDirectory(status.ProjectContext, status.AssetFile);
                status.Widget = CreateWidgetTree(status.ProjectContext, status.Document, x, y, assetSubfolder);
                return status.Widget != null;
            };
        }

        /// <summary>
        /// Gives the asset directory relative to the resource directory. For example, resource
        /// "C:\P\Res" (8 chars) and asset directory "C:\P\Res\Icons" give "Icons"; the + 1 skips
        /// the separator. An asset directory outside the resource directory is returned unchanged.
        /// </summary>
        private string GetRelativeAssetDirectory(IProjectContext projectContext, string assetFile)
        {
            string assetDirectory = Path.GetDirectoryName(assetFile) ?? string.Empty;
            string resourceDirectory = projectContext.GetResourceDirectory();
            int resourceLength = resourceDirectory.Length;
            if (string.Equals(assetDirectory, resourceDirectory, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            else if (assetDirectory.StartsWith(resourceDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                return assetDirectory.Substring(resourceLength + 1);
            }
            return assetDirectory;
        }

        private Func<ImportProgressStatus, bool> ShowSuccessDialogStep(string title, string message)
        {
            return (status) =>
            {
                ShowSuccessDialog(title, message, status.AssetFile, status.FinalResourceFolder, status.LogFile, status.Logger);
                // Always true, so reporting success can never fail the run.
                return true;
            };
        }

        private string CreateLogFileName(string folder)
        {
            string format = "PsdImportLog_{0}.txt";
            // Default DateTime text can hold characters such as ':' that are not allowed in file
            // names, hence the cleanup before combining with the folder.
            string rawFile = string.Format(format, DateTime.Now);
            string file = _fileService.RemoveInvalidCharactersFromPath(rawFile);
            return Path.Combine(folder, file);
        }

        private PsdDocument ImportFile(string assetFile, string resourceFolder, IPsdImportLogger logger)
        {
            try
            {
                return _importer.Import(assetFile, resourceFolder, logger);
            }
            catch (AggregateException e)
            {
                logger.Log(e.Message);
                foreach (var inner in e.InnerExceptions)
                {
                    logger.Log("  " + inner.Message);
                }
            }
            catch (Exception e)
            {
                logger.Log(e.Message);
            }
            return null;
        }

        private string MoveResources(string tempResourceFolder, string resourceFolder, StreamLogger logger)
        {
            var dirs = _fileService.GetSubdirectories(tempResourceFolder);
            // Null results both when the temporary directory has no subfolder and when it has more
            // than one; exactly one is required.
            string srcResourceFolder = SingleOrDefault(dirs);
            if (srcResourceFolder == null)
            {
                logger.Log(string.Format(Resources.Import_Error_Multiple_Resource_Folders, tempResourceFolder));
                return null;
            }

            // Example: a single temporary subfolder ".../tmp/Button" becomes "Button" inside the
            // PSD's own folder.
            string dest = Path.Combine(resourceFolder, Path.GetFileName(srcResourceFolder));

            try
            {
                // An existing folder of that name is deleted recursively first, so a repeated
                // import replaces the earlier resources instead of colliding with them.
                _fileService.DeleteDirectory(dest, true);
                _fileService.MoveDirectory(srcResourceFolder, dest);
                logger.Log(string.Format(Resources.Import_Moved_Resources, srcResourceFolder, dest));
                return dest;
            }
            catch (Exception e)
            {
                logger.Log(string.Format(Resources.Import_Error_Move_Resources, dest));
                logger.Log(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Wraps Enumerable.SingleOrDefault, which throws when the sequence has more than one
        /// element; that and any other exception from enumerating become null.
        /// </summary>
        private string SingleOrDefault(System.Collections.Generic.IEnumerable<string> e)
        {
            try
            {
                return e.SingleOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IWidget CreateWidgetTree(IProjectContext projectContext, PsdDocument document, int x, int y, string assetSubfolder)
        {
            IWidget widget = _widgetTreeBuilder.CreateWidgets(projectContext, document, assetSubfolder);
            // Position is set only on a non-null root; a null widget makes the widget step fail.
            if (widget != null)
            {
                WidgetHelper helper = new WidgetHelper();
                helper.SetPosition(widget, x, y);
            }
            return widget;
        }

        private void ShowSuccessDialog(string title, string successMessage, string psdFile, string resourceFolder, string logFile, StreamLogger logger)
        {
            logger.Log(Resources.Import_Success);
            string psdFileName = Path.GetFileName(psdFile);
            // The resource string receives the PSD file name, the final resource folder and the
            // log file path as arguments 0, 1 and 2.
            ShowDialog(title, string.Format(successMessage, psdFileName, resourceFolder, logFile), MessageType.Information);
        }

        private void ShowFailureDialog(string psdFile, string logFile, StreamLogger logger)
        {
            logger.Log(Resources.Import_Fail);
            string psdFileName = Path.GetFileName(psdFile);
            ShowDialog(Resources.Dialog_Fail_Title, string.Format(Resources.Dialog_Fail_Content, psdFileName, logFile), MessageType.Error);
        }

        private void ShowDialog(string title, string description, MessageType type)
        {
            // The task from InvokeAsync is not awaited, so the import continues and returns
            // without waiting for the dialog to close.
            _dispatcher.InvokeAsync(() =>
            {
                DialogUtils.ShowOkDialog(title, description, string.Empty, type, _windowManager);
            });
        }
    }
}
