using System.Collections.Generic;
using System.Linq;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Polygon of the plane given by its border points.
    /// </summary>
    public sealed class Polygon2D
    {
        public Polygon2D(IEnumerable<Point2D> points)
        {
            var ring = points.ToList();
            if (ring.Count > 0 && !ring[0].Equals(ring[ring.Count - 1]))
                ring.Add(ring[0]);
            PolyLine2D = new PolyLine2D(ring);
        }

        /// <summary>
        /// The closed border (its last point repeats the first).
        /// </summary>
        public PolyLine2D PolyLine2D { get; }

        /// <summary>
        /// Whether <paramref name="point"/> is inside the polygon (even-odd rule).
        /// </summary>
        public bool IsAt(Point2D point)
        {
            var ring = PolyLine2D.Points;
            bool inside = false;
            for (int i = 1; i < ring.Length; i++)
            {
                Point2D a = ring[i - 1], b = ring[i];
                if ((a.Y > point.Y) != (b.Y > point.Y) &&
                    point.X < a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                    inside = !inside;
            }
            return inside;
        }
    }
}
