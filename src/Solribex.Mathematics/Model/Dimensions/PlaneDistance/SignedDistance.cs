using Solribex.Mathematics.Model.Dimensions.Length;

namespace Solribex.Mathematics.Model.Dimensions.PlaneDistance
{
    /// <summary>
    /// Distance of a point to a line, positive when the point is to the right of the line's direction.
    /// </summary>
    public readonly struct SignedDistance
    {
        public SignedDistance(Metre metre)
        {
            Metre = metre;
        }

        public Metre Metre { get; }

        public override string ToString() => Metre.ToString();
    }
}
