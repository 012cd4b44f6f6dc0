/*
 * Lists the popup-on animations of a widget or template in the VTA panel, supplying the parts its
 * base class leaves open. It sets the header, add-command texts and icon key, creates a popup-on
 * animation on the source in a write session, and makes the item collection for a configuration.
 * That collection follows the configuration's animations in model order.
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
    /// The popup-on animations of a source.
    /// </summary>
    internal class PopupOnAnimationListViewModel : VtaListViewModel<IPopupOnAnimationViewModel>
    {
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>.
        /// </summary>
        public PopupOnAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            // These header and add-command labels come from resources, and the icon is given as a
            // resource key for the view to look up.
            Header = Resources.PopupOnAnimationList_Header;
            AddCommandHeader = Resources.PopupOnAnimationList_Add;
            AddCommandTooltip = Resources.PopupOnAnimationList_AddTooltip;
            IconKey = "Icon.PopupOnAnimation-S";
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // A popup-on animation is created on the list's own Source by the VTA service, inside
            // the session handed in.
            return VtaService.CreateAnimation<IPopupOnAnimation>(session, ProjectContext, Source);
        }

        /// <inheritdoc />
        protected override IEnumerable<IPopupOnAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            // Of the configuration's animations, only popup-on ones become items, kept in model
            // order and resynchronised on the dispatcher when the model changes. Each item
            // receives ChangeOrder to move its animation when its Order is set, and this list as
            // parent.
            return new VtaItemCollection<IPopupOnAnimation, IPopupOnAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreatePopupOnAnimationViewModel(vta, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
