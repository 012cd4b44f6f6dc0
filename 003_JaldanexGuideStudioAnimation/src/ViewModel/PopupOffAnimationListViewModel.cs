/*
 * Lists the popup-off animations of a widget or template in the VTA panel by filling in what its
 * base class leaves open. It sets the texts and icon shown for the list, makes a new popup-off
 * animation on the source inside a given write session, and builds the items for a configuration.
 * It also keeps those items in model order.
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
    /// The popup-off animations of a source.
    /// </summary>
    internal class PopupOffAnimationListViewModel : VtaListViewModel<IPopupOffAnimationViewModel>
    {
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>.
        /// </summary>
        public PopupOffAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            // These resource texts label the list and its add command; the icon is named by a
            // resource key and not loaded here.
            Header = Resources.PopupOffAnimationList_Header;
            AddCommandHeader = Resources.PopupOffAnimationList_Add;
            AddCommandTooltip = Resources.PopupOffAnimationList_AddTooltip;
            IconKey = "Icon.PopupOffAnimation-S";
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // The animation is made on this list's Source through the VTA service, within the
            // session the caller passes in.
            return VtaService.CreateAnimation<IPopupOffAnimation>(session, ProjectContext, Source);
        }

        /// <inheritdoc />
        protected override IEnumerable<IPopupOffAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            // The collection keeps only the configuration's popup-off animations, in model order,
            // and applies later model changes on the dispatcher. Each item gets ChangeOrder, so
            // setting its Order moves the animation, and this list as its parent.
            return new VtaItemCollection<IPopupOffAnimation, IPopupOffAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreatePopupOffAnimationViewModel(vta, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
