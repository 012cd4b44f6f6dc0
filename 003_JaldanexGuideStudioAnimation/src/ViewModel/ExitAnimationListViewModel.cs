/*
 * Lists the exit animations of a source and adds new ones. CreateAnimation has the VTA service
 * create an IExitAnimation for the source within the write session it is given. CreateCollection
 * wraps the configuration's animations in a VtaItemCollection that makes each item with the
 * factory's exit method.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The exit animations of a source.
    /// </summary>
    internal class ExitAnimationListViewModel : VtaListViewModel<IExitAnimationViewModel>
    {
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>.
        /// </summary>
        public ExitAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            // The texts come from the resources; IconKey names the icon of the list.
            Header = Resources.ExitAnimationList_Header;
            AddCommandHeader = Resources.ExitAnimationList_Add;
            AddCommandTooltip = Resources.ExitAnimationList_AddTooltip;
            IconKey = "Icon.ExitAnimation-S";
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // The target is ignored. An exit animation is made from its source alone, while a
            // change animation also takes its target.
            return VtaService.CreateAnimation<IExitAnimation>(session, ProjectContext, Source);
        }

        /// <inheritdoc />
        protected override IEnumerable<IExitAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            // Each item gets ChangeOrder as its reorder action and this list. The dispatcher goes
            // to the collection.
            return new VtaItemCollection<IExitAnimation, IExitAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreateExitAnimationViewModel(vta, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
