using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Creates the animation editor, the part that shows the curves of a VTA; a jump to a VTA or to
    /// a part of one opens it.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class AnimationEditorFactory : DockablePartFactoryBase
    {
        /// <summary>The id of the animation editor parts.</summary>
        public const string EditorId = "studio_animation_editor";

        private readonly IEnumerable<ICurvePreviewFactory> _curvePreviewFactories;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Creates the factory with every exported curve preview factory.
        /// </summary>
        [ImportingConstructor]
        public AnimationEditorFactory([ImportMany] IEnumerable<ICurvePreviewFactory> curvePreviewFactories,
            IDispatcher dispatcher)
            : base(EditorId)
        {
            _curvePreviewFactories = curvePreviewFactories;
            _dispatcher = dispatcher;
        }

        /// <inheritdoc />
        public override string Title => Resources.AnimationEditor_MenuEntry;

        /// <summary>
        /// Shows VTAs and their parts.
        /// </summary>
        public override bool CanShow(IModelPart part)
        {
            return part?.GetNearest<IViewTransitionAnimation>() != null;
        }

        /// <inheritdoc />
        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            return new AnimationEditorViewModel(contentId, workbench.ProjectContext, _curvePreviewFactories, _dispatcher);
        }
    }
}
