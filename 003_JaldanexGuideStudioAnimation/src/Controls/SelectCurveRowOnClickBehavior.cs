/*
 * Attaches to a CurveTrack and, on any mouse press inside it, makes the nearest TreeGrid ancestor
 * select the track's DataContext, so clicking a curve selects its row.
 */
using System.Windows.Input;
using System.Windows.Interactivity;
using Jaldanex.Guide.Studio.Tools;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    internal class SelectCurveRowOnClickBehavior : Behavior<CurveTrack>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // The tunnelling preview event is used so the row is selected before the thumbs inside
            // the track start handling the drag.
            AssociatedObject.PreviewMouseDown += OnMouseDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= OnMouseDown;
            base.OnDetaching();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var treeGrid = AssociatedObject.FindVisualParent<TreeGrid>();
            treeGrid.SelectedItem = AssociatedObject.DataContext;
        }
    }
}
