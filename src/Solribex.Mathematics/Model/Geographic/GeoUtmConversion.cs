using System.Linq;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// Operations on geographic lines done in UTM metres.
    /// </summary>
    public static class GeoUtmConversion
    {
        /// <summary>
        /// The parallel line <paramref name="distance"/> to the right of <paramref name="linha"/> (left when negative).
        /// </summary>
        public static GeoPolyLine2D TranslateX(GeoPolyLine2D linha, Metre distance)
        {
            if (linha.Length < 2)
                return linha;
            var zone = new UtmZoneRelative(linha[0]);
            var points = linha.Select(p => (Point2D)zone.ConvertGeoToUtm(p)).ToArray();
            return new GeoPolyLine2D(GeoPolyLine2D.Offset(points, distance.Value)
                .Select(p => zone.ConvertUtmToGeo(PositionUtm2D.FromMetrePoint(p))));
        }

        /// <inheritdoc cref="GeoPolyLine2D.Buffer"/>
        public static GeoPolygon2D Buffer(GeoPolyLine2D linha, Metre distance) => linha.Buffer(distance);
    }
}
