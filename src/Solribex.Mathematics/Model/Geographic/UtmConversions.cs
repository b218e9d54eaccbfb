using Solribex.Mathematics.Model.Dimensions.Length;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Conversions between geographic positions and UTM coordinates (WGS84).
    /// </summary>
    public static class UtmConversions
    {
        public static PositionUtm2D ToUtm(Position2D position, UtmZone zone)
        {
            var (easting, northing) = Wgs84.ToUtm(position, zone);
            return new PositionUtm2D(new Metre(easting), new Metre(northing));
        }

        /// <summary>
        /// The edge in metres east and north of the reference position of <paramref name="zone"/>.
        /// </summary>
        public static EdgeUtm2D ToUtm(GeoEdge2D edge, UtmZoneRelative zone) =>
            new EdgeUtm2D(zone.ConvertGeoToUtm(edge.StartPoint), zone.ConvertGeoToUtm(edge.EndPoint));

        public static Position2D ToGcs(PositionUtm2D utmPosition, UtmZone zone) =>
            Wgs84.ToGcs(utmPosition.X.Value, utmPosition.Y.Value, zone);

        /// <summary>
        /// Geographic position of a point given in metres east and north of the reference position of <paramref name="zone"/>.
        /// </summary>
        public static Position2D ToGcs(PositionUtm2D utmPosition, UtmZoneRelative zone) => zone.ConvertUtmToGeo(utmPosition);
    }
}
