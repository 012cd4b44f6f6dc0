using System;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Creates the sections, lists and items of the VTA panel.
    /// </summary>
    internal interface IVtaListViewModelFactory
    {
        /// <summary>Creates a section whose list <paramref name="factory"/> creates.</summary>
        IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(WidgetOrTemplate source,
            CreateVtaListViewModel factory, IViewModel parent);

        /// <summary>Creates the entry animation list of the source.</summary>
        IVtaListViewModel CreateEntryAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>Creates the exit animation list of the source.</summary>
        IVtaListViewModel CreateExitAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>Creates the change animation list of the source.</summary>
        IVtaListViewModel CreateChangeAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>Creates the popup-on animation list of the source.</summary>
        IVtaListViewModel CreatePopupOnAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>Creates the popup-off animation list of the source.</summary>
        IVtaListViewModel CreatePopupOffAnimationListViewModel(WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider, IProjectContext projectContext, IViewModel parent);

        /// <summary>Creates the item of an entry animation.</summary>
        IEntryAnimationViewModel CreateEntryAnimationViewModel(IEntryAnimation entryAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);

        /// <summary>Creates the item of an exit animation.</summary>
        IExitAnimationViewModel CreateExitAnimationViewModel(IExitAnimation exitAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);

        /// <summary>Creates the item of a change animation of the source.</summary>
        IChangeAnimationViewModel CreateChangeAnimationViewModel(IChangeAnimation changeAnimation,
            WidgetOrTemplate source, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent);

        /// <summary>Creates the item of a popup-on animation.</summary>
        IPopupOnAnimationViewModel CreatePopupOnAnimationViewModel(IPopupOnAnimation popupOnAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);

        /// <summary>Creates the item of a popup-off animation.</summary>
        IPopupOffAnimationViewModel CreatePopupOffAnimationViewModel(IPopupOffAnimation popupOffAnimation,
            IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeOrderAction, IViewModel parent);
    }
}
