using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    /// <summary>
    /// Fits points into the unit box.
    /// </summary>
    public static class PointNormalizer
    {
        /// <summary>
        /// Maps x and y each from their [min, max] onto [0, 1]; a coordinate that does not vary
        /// becomes 0.5.
        /// </summary>
        public static IEnumerable<Point> NormalizePoints(IEnumerable<Point> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
            {
                return list;
            }

            double minX = list.Min(p => p.X), maxX = list.Max(p => p.X);
            double minY = list.Min(p => p.Y), maxY = list.Max(p => p.Y);
            return list.Select(p => new Point(Normalize(p.X, minX, maxX), Normalize(p.Y, minY, maxY))).ToList();
        }

        private static double Normalize(double value, double min, double max)
        {
            return max > min ? (value - min) / (max - min) : 0.5;
        }
    }
}
