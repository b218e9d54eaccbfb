namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// Segment between two points of the plane.
    /// </summary>
    public sealed class Edge2D
    {
        public Edge2D(Point2D startPoint, Point2D endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point2D StartPoint { get; }

        public Point2D EndPoint { get; }

        /// <summary>
        /// The line carrying the edge, measured from the end point towards the start point.
        /// </summary>
        public Line2D SegmentOf() => new Line2D(EndPoint, StartPoint);

        /// <summary>
        /// Distance of the start point along <see cref="SegmentOf"/>.
        /// </summary>
        public double StartDistance => StartPoint.Distance(EndPoint);

        /// <summary>
        /// Distance of the end point along <see cref="SegmentOf"/>.
        /// </summary>
        public double EndDistance => 0;
    }
}
