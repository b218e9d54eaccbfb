using Solribex.Mathematics.Model.Dimensions.Length;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// UTM coordinates measured from a reference position (the datum): metres east and north of it, in its zone.
    /// </summary>
    public readonly struct UtmZoneRelative
    {
        public UtmZoneRelative(Position2D reference)
        {
            Zone = UtmZone.FromPosition(reference);
            Datum = reference.ToUtm(Zone);
        }

        public UtmZone Zone { get; }

        /// <summary>
        /// UTM coordinates of the reference position.
        /// </summary>
        public PositionUtm2D Datum { get; }

        /// <summary>
        /// Metres east and north of the reference position.
        /// </summary>
        public PositionUtm2D ConvertGeoToUtm(in Position2D position) => position.ToUtm(Zone).WithOriginAt(Datum.ToPoint());

        /// <summary>
        /// Geographic position of a point given in metres east and north of the reference position.
        /// </summary>
        public Position2D ConvertUtmToGeo(PositionUtm2D position) =>
            new PositionUtm2D(position.X + Datum.X, position.Y + Datum.Y).ToGcs(Zone);
    }
}
