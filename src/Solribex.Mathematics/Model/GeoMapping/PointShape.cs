using System.Collections.Generic;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// Forma pontual: uma posição e os valores dos atributos.
    /// </summary>
    public class PointShape : Shape
    {
        public PointShape(Position2D position, IReadOnlyList<object> values)
            : base(values)
        {
            Position = position;
        }

        /// <summary>Posição do ponto.</summary>
        public Position2D Position { get; }
    }
}
