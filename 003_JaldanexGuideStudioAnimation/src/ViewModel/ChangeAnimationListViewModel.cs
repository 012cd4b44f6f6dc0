using System.Collections.Generic;
using Jaldanex.Guide.Studio.Animation.Controller;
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
    /// The change animations of a source.
    /// </summary>
    internal class ChangeAnimationListViewModel : VtaListViewModel<IChangeAnimationViewModel>
    {
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>. The overlay controller
        /// stands for the scene overlay that shows change animations.
        /// </summary>
        public ChangeAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, IChangeAnimationOverlayController changeAnimationOverlayController,
            INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            Header = Resources.ChangeAnimationList_Header;
            AddCommandHeader = Resources.ChangeAnimationList_Add;
            AddCommandTooltip = Resources.ChangeAnimationList_AddTooltip;
            IconKey = "Icon.ChangeAnimation-S";
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            return VtaService.CreateAnimation<IChangeAnimation>(session, ProjectContext, Source, target);
        }

        /// <inheritdoc />
        protected override IEnumerable<IChangeAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new VtaItemCollection<IChangeAnimation, IChangeAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreateChangeAnimationViewModel(vta, Source, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
