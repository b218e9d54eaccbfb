/*
 * Keeps an immutable copy of a chain of points and splits it into edges joining each point to the
 * next; Zero is one shared chain with no points.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Chain of points of the plane.
    /// </summary>
    public sealed class PolyLine2D
    {
        public static readonly PolyLine2D Zero = new PolyLine2D(ImmutableArray<Point2D>.Empty);

        public PolyLine2D(IEnumerable<Point2D> points)
        {
            Points = points.ToImmutableArray();
        }

        public ImmutableArray<Point2D> Points { get; }

        /// <summary>
        /// The edges between consecutive points.
        /// </summary>
        public Edge2D[] GetLinesEdge()
        {
            // n points give n - 1 edges: for example, 3 points give edges 0–1 and 1–2. Fewer than
            // two points give an empty array.
            if (Points.Length < 2)
                return new Edge2D[0];
            var edges = new Edge2D[Points.Length - 1];
            for (int i = 0; i < edges.Length; i++)
                edges[i] = new Edge2D(Points[i], Points[i + 1]);
            return edges;
        }
    }
}
