using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Jaldanex.Guide.Studio.App
{
    /// <summary>
    /// The start of the Studio: <c>Jaldanex.Guide.Studio.App &lt;project folder&gt;</c>.
    /// </summary>
    public static class Program
    {
        private static readonly string[] AssemblyNames =
        {
            "Jaldanex.Guide.Utilities", "Jaldanex.Guide.Stubs", "Jaldanex.Guide.Ui", "Jaldanex.Guide.Studio",
            "Jaldanex.Guide.Studio.Photoshop", "Jaldanex.Guide.Studio.Animation", "Jaldanex.Guide.Studio.Events",
            "Jaldanex.Guide.Studio.Search", "Jaldanex.Guide.Studio.App"
        };

        /// <summary>
        /// Composes the program, opens the project named by the first argument, shows the main window on the WPF
        /// thread and returns when the last window has closed.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: Jaldanex.Guide.Studio.App <project folder>");
                return 2;
            }

            var catalog = new AggregateCatalog(AssemblyNames.Select(n => new AssemblyCatalog(Assembly.Load(n))));
            using (var container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection))
            using (var allWindowsClosed = new ManualResetEventSlim())
            {
                // The opened project is the IProjectContext that the main window and the parts import.
                var projectContext = container.GetExportedValue<IProjectService>().Open(args[0]);
                ConfigureLogging(projectContext.GetLogsDirectory());

                var uiFramework = container.GetExportedValue<IUiFramework>();
                var windowManager = container.GetExportedValue<IWindowManager>();
                windowManager.LastWindowClosed += (sender, e) => allWindowsClosed.Set();
                uiFramework.Start();

                container.GetExportedValue<IDispatcher>().InvokeAsync(() =>
                {
                    var mainWindow = container.GetExportedValue<MainWindowViewModel>();
                    windowManager.MainWindow = mainWindow;
                    windowManager.Show(mainWindow);
                }).Wait();

                allWindowsClosed.Wait();
                uiFramework.Stop();
            }

            return 0;
        }

        /// <summary>
        /// Sends the program's log to studio.log in the project's log folder.
        /// </summary>
        private static void ConfigureLogging(string logsDirectory)
        {
            Directory.CreateDirectory(logsDirectory);
            var appender = new FileAppender
            {
                File = Path.Combine(logsDirectory, "studio.log"),
                AppendToFile = true,
                Layout = new PatternLayout("%date %-5level %logger - %message%newline%exception")
            };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()), appender);
        }
    }
}
