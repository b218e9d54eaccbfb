/*
 * Converts WGS84 latitude and longitude to UTM easting and northing and back, using sixth-order
 * series in n, and moves a position along a rhumb line on the ellipsoid. The coefficient arrays
 * and the rectifying radius A are computed once from the flattening and shared by all three public
 * methods. ToUtm and ToGcs apply the same scale factor, false easting and southern false northing,
 * in opposite order. Angles are worked in radians and returned in degrees.
 */
using System;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// WGS84 ellipsoid formulas: transverse Mercator (Krüger series, as UTM uses) and rhumb lines.
    /// </summary>
    internal static class Wgs84
    {
        /// <summary>
        /// The axis in metres and the flattening define the ellipsoid. 0.9996 is the UTM scale on
        /// the central meridian. 500000 m is added to every easting, and 10000000 m only to
        /// southern northings.
        /// </summary>
        const double SemiMajorAxis = 6378137.0;
        const double Flattening = 1 / 298.257223563;
        const double ScaleFactor = 0.9996;
        const double FalseEasting = 500000.0;
        const double FalseNorthingSouth = 10000000.0;

        /// <summary>
        /// n is the third flattening and e the first eccentricity; every series below is built from
        /// n.
        /// </summary>
        static readonly double n = Flattening / (2 - Flattening);
        static readonly double e = Math.Sqrt(Flattening * (2 - Flattening));
        /// <summary>Radius of the rectifying sphere.</summary>
        static readonly double A = SemiMajorAxis / (1 + n) * (1 + n * n / 4 + n * n * n * n / 64);
        static readonly double n2 = n * n, n3 = n2 * n, n4 = n3 * n, n5 = n4 * n, n6 = n5 * n;
        // Krüger series to the sixth order in n (Karney, 2011).
        static readonly double[] alpha =
        {
            n / 2 - 2 * n2 / 3 + 5 * n3 / 16 + 41 * n4 / 180 - 127 * n5 / 288 + 7891 * n6 / 37800,
            13 * n2 / 48 - 3 * n3 / 5 + 557 * n4 / 1440 + 281 * n5 / 630 - 1983433 * n6 / 1935360,
            61 * n3 / 240 - 103 * n4 / 140 + 15061 * n5 / 26880 + 167603 * n6 / 181440,
            49561 * n4 / 161280 - 179 * n5 / 168 + 6601661 * n6 / 7257600,
            34729 * n5 / 80640 - 3418889 * n6 / 1995840,
            212378941 * n6 / 319334400
        };
        /// <summary>
        /// beta holds the inverse series, used by ToGcs to undo alpha.
        /// </summary>
        static readonly double[] beta =
        {
            n / 2 - 2 * n2 / 3 + 37 * n3 / 96 - n4 / 360 - 81 * n5 / 512 + 96199 * n6 / 604800,
            n2 / 48 + n3 / 15 - 437 * n4 / 1440 + 46 * n5 / 105 - 1118711 * n6 / 3870720,
            17 * n3 / 480 - 37 * n4 / 840 - 209 * n5 / 4480 + 5569 * n6 / 90720,
            4397 * n4 / 161280 - 11 * n5 / 504 - 830251 * n6 / 7257600,
            4583 * n5 / 161280 - 108847 * n6 / 3991680,
            20648693 * n6 / 638668800
        };
        /// <summary>
        /// delta turns the conformal latitude back into geodetic latitude in ToGcs.
        /// </summary>
        static readonly double[] delta =
        {
            2 * n - 2 * n2 / 3 - 2 * n3 + 116 * n4 / 45 + 26 * n5 / 45 - 2854 * n6 / 675,
            7 * n2 / 3 - 8 * n3 / 5 - 227 * n4 / 45 + 2704 * n5 / 315 + 2323 * n6 / 945,
            56 * n3 / 15 - 136 * n4 / 35 - 1262 * n5 / 105 + 73814 * n6 / 2835,
            4279 * n4 / 630 - 332 * n5 / 35 - 399572 * n6 / 14175,
            4174 * n5 / 315 - 144838 * n6 / 6237,
            601676 * n6 / 22275
        };

        static double Rad(double degrees) => degrees * Math.PI / 180;

        static double Deg(double radians) => radians * 180 / Math.PI;

        /// <summary>
        /// Easting and northing of <paramref name="position"/> in <paramref name="zone"/>.
        /// </summary>
        public static (double Easting, double Northing) ToUtm(Position2D position, UtmZone zone)
        {
            double phi = Rad(position.Latitude.Value);
            // Longitude is measured from the zone's central meridian. Zone 23 has 23·6−183 = −45°,
            // so a longitude of −43° gives a lambda of 2°, in radians.
            double lambda = Rad(position.Longitude.Value - zone.CentralMeridian);
            double c = 2 * Math.Sqrt(n) / (1 + n);
            // t is the tangent of the conformal latitude, taken from the isometric latitude as in
            // IsometricLatitude; c here equals e written through n.
            double t = Math.Sinh(Math.Atanh(Math.Sin(phi)) - c * Math.Atanh(c * Math.Sin(phi)));
            // xi and eta are the spherical transverse Mercator coordinates; the alpha series then
            // carries them onto the ellipsoid.
            double xi = Math.Atan2(t, Math.Cos(lambda));
            double eta = Math.Atanh(Math.Sin(lambda) / Math.Sqrt(1 + t * t));
            double x = eta, y = xi;
            for (int j = 1; j <= 6; j++)
            {
                x += alpha[j - 1] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
                y += alpha[j - 1] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
            }
            // Scaling by ScaleFactor·A gives metres. At the equator on the central meridian, x and
            // y are 0, so the result is (500000, 0) in the north or (500000, 10000000) in the
            // south.
            return (FalseEasting + ScaleFactor * A * x, (zone.Northern ? 0 : FalseNorthingSouth) + ScaleFactor * A * y);
        }

        /// <summary>
        /// Geographic position of an easting and northing in <paramref name="zone"/>.
        /// </summary>
        public static Position2D ToGcs(double easting, double northing, UtmZone zone)
        {
            // Undoes the offsets and scale of ToUtm, so an easting of 500000 gives an eta of 0.
            double xi = (northing - (zone.Northern ? 0 : FalseNorthingSouth)) / (ScaleFactor * A);
            double eta = (easting - FalseEasting) / (ScaleFactor * A);
            double xiP = xi, etaP = eta;
            for (int j = 1; j <= 6; j++)
            {
                xiP -= beta[j - 1] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                etaP -= beta[j - 1] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            // chi is the conformal latitude; the delta series below turns it into geodetic
            // latitude.
            double chi = Math.Asin(Math.Sin(xiP) / Math.Cosh(etaP));
            double phi = chi;
            for (int j = 1; j <= 6; j++)
                phi += delta[j - 1] * Math.Sin(2 * j * chi);
            double lambda = Math.Atan2(Math.Sinh(etaP), Math.Cos(xiP));
            return new Position2D(new ArcDegree(Deg(phi)), new ArcDegree(zone.CentralMeridian + Deg(lambda)));
        }

        /// <summary>
        /// Position reached from <paramref name="start"/> going <paramref name="distance"/> metres on the rhumb line
        /// of <paramref name="bearing"/> radians (clockwise from north), on the ellipsoid.
        /// </summary>
        public static Position2D RhumbDestination(Position2D start, double distance, double bearing)
        {
            double phi1 = Rad(start.Latitude.Value);
            // mu1 is the start's rectifying latitude. Dividing by A puts the northward part of the
            // course, distance·cos(bearing), into the same units.
            double mu1 = MeridianArc(phi1) / A;
            // The difference of the inverse series keeps its truncation error out of short courses.
            double phi2 = phi1 + LatitudeFromRectifying(mu1 + distance * Math.Cos(bearing) / A) - LatitudeFromRectifying(mu1);
            // On a rhumb line the change of longitude is tan(bearing) times this change of
            // isometric latitude.
            double dPsi = IsometricLatitude(phi2) - IsometricLatitude(phi1);
            double dLambda;
            // Near zero the course is almost east or west, dPsi vanishes and tan(bearing) grows
            // without bound, so the parallel branch is used instead.
            if (Math.Abs(dPsi) > 1e-12)
                dLambda = Math.Tan(bearing) * dPsi;
            else
            {
                // East-west course: the parallel's radius.
                double sin = Math.Sin(phi1);
                // The parallel's radius is a·cos φ / √(1 − e² sin² φ), so dLambda is the eastward
                // distance divided by it.
                dLambda = distance * Math.Sin(bearing) * Math.Sqrt(1 - e * e * sin * sin) / (SemiMajorAxis * Math.Cos(phi1));
            }
            double lon = Deg(Rad(start.Longitude.Value) + dLambda);
            // Wraps longitude into −180 to 180. For example, 190° becomes (190+540) % 360 − 180 =
            // −170°.
            lon = (lon + 540) % 360 - 180;
            return new Position2D(new ArcDegree(Deg(phi2)), new ArcDegree(lon));
        }

        /// <summary>Meridian arc length from the equator to latitude <paramref name="phi"/>.</summary>
        static double MeridianArc(double phi) =>
            A * (phi - (3 * n / 2 - 9 * n * n * n / 16) * Math.Sin(2 * phi) + 15 * n * n / 16 * Math.Sin(4 * phi) - 35 * n * n * n / 48 * Math.Sin(6 * phi));

        /// <summary>
        /// Inverse of MeridianArc divided by A: gives the latitude from the rectifying latitude,
        /// with the series cut at n³.
        /// </summary>
        static double LatitudeFromRectifying(double mu) =>
            mu + (3 * n / 2 - 27 * n * n * n / 32) * Math.Sin(2 * mu) + 21 * n * n / 16 * Math.Sin(4 * mu) + 151 * n * n * n / 96 * Math.Sin(6 * mu);

        static double IsometricLatitude(double phi) => Math.Atanh(Math.Sin(phi)) - e * Math.Atanh(e * Math.Sin(phi));
    }
}
