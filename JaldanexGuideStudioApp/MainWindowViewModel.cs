using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.App.Views;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.App
{
    /// <summary>
    /// The main window: the workbench of the open project, a menu entry per part factory, the search box and
    /// the search overlay.
    /// </summary>
    [Export]
    [ViewType(typeof(MainWindow))]
    public class MainWindowViewModel : WorkbenchViewModel
    {
        /// <summary>
        /// Creates the main window of the open project with every part factory and the search, when one is composed.
        /// </summary>
        [ImportingConstructor]
        public MainWindowViewModel(
            IProjectContext projectContext,
            [ImportMany] IEnumerable<IDockablePartFactory> partFactories,
            [Import(AllowDefault = true)] Lazy<ISearchLauncher> searchLauncher)
            : base(projectContext, partFactories, searchLauncher)
        {
            PartMenuItems = PartFactories
                .Select(f => new MenuItemViewModel { Header = f.Title, Command = OpenPartCommand, CommandParameter = f.Id, Parent = this })
                .ToList();
        }

        /// <summary>
        /// The window title: the program and the project folder.
        /// </summary>
        public string Title => "Jaldanex Guide Studio - " + Path.GetFileName(ProjectContext.Location);

        /// <summary>
        /// One entry per part factory, opening a part of it.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> PartMenuItems { get; }
    }
}
