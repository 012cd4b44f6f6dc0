/*
 * Follows the workbench selection, shows the curves of the VTA nearest to it, and publishes the
 * selection of a chosen row. UpdateSelection drives the flow: it skips selections carrying the
 * editor's own source, keeps everything when the VTA has not changed, and otherwise clears the
 * selected row, disposes the old rows and builds new ones with CreateRows. SelectedRow writes to
 * the producer that the constructor registers, under that same source. The editor owns the rows
 * and their curves and disposes them on a change of VTA and on Dispose.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The animation editor: the curves of the VTA nearest to the selection, one row per animated
    /// property and one row for the curves whose property is gone. A selected row is published.
    /// </summary>
    internal class AnimationEditorViewModel : DockablePartViewModelBase, ISelectionConsumer
    {
        private readonly IProjectContext _projectContext;
        private readonly IEnumerable<ICurvePreviewFactory> _curvePreviewFactories;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Tagged with the editor's own source, which UpdateSelection skips.
        /// </summary>
        private readonly SelectionProducer _selectionProducer;
        private IViewTransitionAnimation _animation;
        /// <summary>
        /// Starts empty so that DisposeRows and the view have a list before any VTA is shown.
        /// </summary>
        private IList<AnimatedPropertyViewModelBase> _rows = new List<AnimatedPropertyViewModelBase>();
        private AnimationTreeGridRowViewModel _selectedRow;

        /// <summary>
        /// Creates the editor of the project's VTAs.
        /// </summary>
        public AnimationEditorViewModel(WorkbenchPartId partId, IProjectContext projectContext,
            IEnumerable<ICurvePreviewFactory> curvePreviewFactories, IDispatcher dispatcher)
            : base(partId)
        {
            _projectContext = projectContext;
            _curvePreviewFactories = curvePreviewFactories;
            _dispatcher = dispatcher;
            _selectionProducer = new SelectionProducer(DefaultSelectionSources.AnimationEditor);
            Title = Resources.AnimationEditor_Title;
            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<ISelectionConsumer>(this);
        }

        /// <summary>The VTA shown, or null.</summary>
        public IViewTransitionAnimation Animation
        {
            get { return _animation; }
            private set { SetProperty(ref _animation, value); }
        }

        /// <summary>The property rows of the VTA shown.</summary>
        public IList<AnimatedPropertyViewModelBase> Rows
        {
            get { return _rows; }
            private set { SetProperty(ref _rows, value); }
        }

        /// <summary>
        /// The selected property or curve row; selecting one publishes its selection, if it has one.
        /// </summary>
        public AnimationTreeGridRowViewModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // Setting the row already selected publishes nothing again.
                if (!SetProperty(ref _selectedRow, value))
                {
                    return;
                }

                // A null row, or a row without a selection, leaves the last published selection in
                // place.
                var selection = value?.GetSelection();
                if (selection != null)
                {
                    _selectionProducer.Selection = selection;
                }
            }
        }

        /// <summary>
        /// Shows the VTA nearest to the first selected part; selections of this editor are ignored.
        /// </summary>
        public void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            if (source == DefaultSelectionSources.AnimationEditor)
            {
                return;
            }

            // Only the first selected part counts. An empty selection, or a part with no VTA above
            // it, gives null, which shows an empty list.
            var animation = selection.FirstOrDefault()?.GetNearest<IViewTransitionAnimation>();
            // Selecting another part of the same VTA keeps the rows and the selected row.
            if (Equals(animation, Animation))
            {
                return;
            }

            Animation = animation;
            // Cleared before the rows are disposed so that no disposed row stays selected. Null
            // publishes nothing, since its selection is null.
            SelectedRow = null;
            // DisposeRows reads Rows, so it has to run before Rows is replaced.
            DisposeRows();
            Rows = animation == null ? new List<AnimatedPropertyViewModelBase>() : CreateRows(animation);
        }

        /// <summary>
        /// Makes one curve item per widget of the VTA's container, then groups the linked curves by
        /// target into property rows and adds one last row for all broken links. For example, A and
        /// B on X, C on Y and a broken D give the rows X(A, B), Y(C) and broken(D).
        /// </summary>
        private IList<AnimatedPropertyViewModelBase> CreateRows(IViewTransitionAnimation animation)
        {
            var container = animation.Animation;
            var curves = container.Widgets
                .Select(curve => new AnimationCurveViewModel(curve, _projectContext, _dispatcher,
                    _curvePreviewFactories.FirstOrDefault(f => f.CanCreatePreview(curve))))
                .ToList();

            var rows = curves.Where(c => !c.IsBrokenLink)
                .GroupBy(c => c.Target)
                .Select(g => (AnimatedPropertyViewModelBase)new AnimatedPropertyViewModel(_projectContext, container, g.Key, g))
                .ToList();
            var brokenLinks = curves.Where(c => c.IsBrokenLink).ToList();
            // The broken-link row exists only when some curve has lost its property.
            if (brokenLinks.Count > 0)
            {
                rows.Add(new AnimatedBrokenLinkPropertyViewModel(_projectContext, container, brokenLinks));
            }

            return rows;
        }

        private void DisposeRows()
        {
            foreach (var row in Rows)
            {
                row.Curves.DisposeEnumerable();
                row.Dispose();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Rows are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                DisposeRows();
            }

            base.Dispose(disposing);
        }
    }
}
