using System;
using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The list of one kind of transition animations of a source.
    /// </summary>
    internal interface IVtaListViewModel : IViewModel, IDisposable
    {
        /// <summary>The animated widget or template.</summary>
        WidgetOrTemplate Source { get; }

        /// <summary>The project the source belongs to.</summary>
        IProjectContext ProjectContext { get; }

        /// <summary>Shows the source in its editor.</summary>
        ICommand JumpToSourceCommand { get; }

        /// <summary>The selection shared by the lists of the panel.</summary>
        IVtaSelectionProvider SelectionProvider { get; }

        /// <summary>True when the list is expanded.</summary>
        bool IsExpanded { get; set; }

        /// <summary>True when the list holds animations.</summary>
        bool HasItems { get; }

        /// <summary>The header of the add command.</summary>
        object AddCommandHeader { get; }

        /// <summary>The tooltip of the add command.</summary>
        object AddCommandTooltip { get; }

        /// <summary>The key of the list's icon resource.</summary>
        string IconKey { get; }

        /// <summary>The animation items, in model order; null before the list is initialised.</summary>
        IEnumerable<IViewTransitionAnimationViewModel> Animations { get; }

        /// <summary>The list's header.</summary>
        object Header { get; }

        /// <summary>Adds an animation of the list's kind.</summary>
        ICommand AddCommand { get; }

        /// <summary>Fills the list from the source's configuration and follows it.</summary>
        void Init(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration);
    }
}
