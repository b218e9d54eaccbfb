/*
 * Stores a plane edge built from two UTM positions read as metre points. Segment and distance
 * queries go to that edge, and distances come back wrapped as Metre.
 */
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Edge between two UTM positions.
    /// </summary>
    public readonly struct EdgeUtm2D
    {
        readonly Edge2D edge;

        public EdgeUtm2D(PositionUtm2D startPoint, PositionUtm2D endPoint)
        {
            // Both points are converted to metres once, here, and every later query reuses the
            // stored edge.
            edge = new Edge2D(startPoint.ToMetrePoint(), endPoint.ToMetrePoint());
        }

        /// <inheritdoc cref="Edge2D.SegmentOf"/>
        public Line2D SegmentOf() => edge.SegmentOf();

        /// <inheritdoc cref="Edge2D.StartDistance"/>
        public Metre StartDistance => new Metre(edge.StartDistance);

        /// <inheritdoc cref="Edge2D.EndDistance"/>
        public Metre EndDistance => new Metre(edge.EndDistance);
    }
}
