using System;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The item of a change animation.
    /// </summary>
    internal class ChangeAnimationViewModel : ViewTransitionAnimationViewModel<IChangeAnimation>, IChangeAnimationViewModel
    {
        /// <summary>
        /// Creates the item; the source, the overlay controller, the value editor provider and the
        /// element service are handed on by the factory and not needed by the item.
        /// </summary>
        public ChangeAnimationViewModel(IChangeAnimation animation, WidgetOrTemplate source, IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IChangeAnimationOverlayController changeAnimationOverlayController, IMenuFactory menuFactory,
            IRenameController renameController, IValueEditorProvider valueEditorProvider,
            IModelElementService modelElementService, IDispatcher dispatcher)
            : base(animation, projectContext, changeOrderAction, menuFactory, renameController, dispatcher)
        {
        }
    }
}
