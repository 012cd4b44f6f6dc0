/*
 * Lists the entry animations of a source and adds new ones. CreateAnimation has the VTA service
 * create an IEntryAnimation for the source within the write session it is given. CreateCollection
 * wraps the configuration's animations in a VtaItemCollection that makes each item with the
 * factory's entry method.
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
    /// The entry animations of a source.
    /// </summary>
    internal class EntryAnimationListViewModel : VtaListViewModel<IEntryAnimationViewModel>
    {
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>.
        /// </summary>
        public EntryAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            // The texts come from the resources; IconKey names the icon of the list.
            Header = Resources.EntryAnimationList_Header;
            AddCommandHeader = Resources.EntryAnimationList_Add;
            AddCommandTooltip = Resources.EntryAnimationList_AddTooltip;
            IconKey = "Icon.EntryAnimation-S";
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // The target is ignored. An entry animation is made from its source alone, while a
            // change animation also takes its target.
            return VtaService.CreateAnimation<IEntryAnimation>(session, ProjectContext, Source);
        }

        /// <inheritdoc />
        protected override IEnumerable<IEntryAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            // Each item gets ChangeOrder as its reorder action and this list. The dispatcher goes
            // to the collection.
            return new VtaItemCollection<IEntryAnimation, IEntryAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreateEntryAnimationViewModel(vta, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
