using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Polygon of geographic positions; enumerates its border points as given.
    /// </summary>
    public sealed class GeoPolygon2D : IEnumerable<Position2D>
    {
        public static readonly GeoPolygon2D Zero = new GeoPolygon2D(new Position2D[0]);

        readonly ImmutableArray<Position2D> coordinates;

        public GeoPolygon2D(IEnumerable<Position2D> coordinates)
        {
            this.coordinates = coordinates.ToImmutableArray();
            var ring = this.coordinates.ToList();
            if (ring.Count > 0 && !ring[0].Equals(ring[ring.Count - 1]))
                ring.Add(ring[0]);
            GeoPolyLine2D = new GeoPolyLine2D(ring);
        }

        /// <summary>
        /// The closed border (its last point repeats the first).
        /// </summary>
        public GeoPolyLine2D GeoPolyLine2D { get; }

        /// <summary>
        /// Border point as given.
        /// </summary>
        public Position2D this[int index] => coordinates[index];

        /// <summary>
        /// Whether <paramref name="position"/> is inside the polygon.
        /// </summary>
        public bool IsAt(Position2D position)
        {
            if (coordinates.Length < 3)
                return false;
            var zone = new UtmZoneRelative(position);
            return new Polygon2D(this.Select(p => (Point2D)zone.ConvertGeoToUtm(p))).IsAt(new Point2D(0, 0));
        }

        public IEnumerator<Position2D> GetEnumerator() => ((IEnumerable<Position2D>)coordinates).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
