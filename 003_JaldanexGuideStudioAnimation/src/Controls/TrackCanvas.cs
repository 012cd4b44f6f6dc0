/*
 * Canvas whose desired size is the bottom-right corner of the union of all its children's
 * rectangles, so a surrounding ScrollViewer can scroll across every track it holds.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    public class TrackCanvas : Canvas
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            // Aggregate without a seed needs at least one element, so the empty case returns a
            // zero size here.
            if (InternalChildren.Count == 0)
            {
                return new Size();
            }

            // Example: a child at Left 75 with width 100 and another at Left 20 with width 300
            // give a union whose Right is 320, which becomes the desired width.
            var rect = InternalChildren.OfType<UIElement>().Select(x => GetBounds(x, availableSize)).Aggregate(Union);
            return new Size(rect.Right, rect.Bottom);
        }

        private Rect Union(Rect a, Rect b)
        {
            a.Union(b);
            return a;
        }

        /// <summary>
        /// Each child is measured with the full available size so DesiredSize is valid before its
        /// rectangle is built.
        /// </summary>
        private Rect GetBounds(UIElement child, Size availableSize)
        {
            child.Measure(availableSize);

            var top = GetCanvasPropertyValue(GetTop(child));
            var left = GetCanvasPropertyValue(GetLeft(child));

            return new Rect(left, top, child.DesiredSize.Width, child.DesiredSize.Height);
        }

        /// <summary>
        /// A child without an explicit Canvas.Left or Canvas.Top has NaN there; it is treated as 0,
        /// matching where Canvas places it.
        /// </summary>
        private double GetCanvasPropertyValue(double value)
        {
            if (!double.IsNaN(value))
            {
                return value;
            }

            return 0;
        }
    }
}
