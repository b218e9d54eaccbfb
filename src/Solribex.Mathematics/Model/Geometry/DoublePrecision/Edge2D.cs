namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Segment between two points of the plane.
    /// </summary>
    public sealed class Edge2D
    {
        readonly Point2D startPoint;
        readonly Point2D endPoint;

        public Edge2D(Point2D startPoint, Point2D endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// The edge's line, with its origin at the start point and its direction pointing away from the end point
        /// (so distances grow beyond the start and shrink beyond the end); its segment is the edge.
        /// </summary>
        public Line2D SegmentOf() => new Line2D(startPoint, startPoint - endPoint, EndDistance, StartDistance);

        /// <summary>
        /// Distance of the start point along <see cref="SegmentOf"/>: 0.
        /// </summary>
        public double StartDistance => 0;

        /// <summary>
        /// Distance of the end point along <see cref="SegmentOf"/>: minus the edge's length.
        /// </summary>
        public double EndDistance => -startPoint.Distance(endPoint);
    }
}
