using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// The manoeuvre (headland turn) drawn on the map: an arrow of a size and paint, at a position and angle,
    /// turning right or left.
    /// </summary>
    public class ManobraInfo
    {
        public float Size { get; set; }

        public Paint Paint { get; set; }

        public Position2D Position { get; set; }

        public ArcDegree Angle { get; set; }

        /// <summary>
        /// The turn is to the right (otherwise to the left).
        /// </summary>
        public bool Direita { get; set; }
    }
}
