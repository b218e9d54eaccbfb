using System.Collections.Generic;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// Forma linear: uma ou mais partes (polilinhas) que dividem os mesmos atributos.
    /// </summary>
    public class PolyLineShape : Shape
    {
        public PolyLineShape(IReadOnlyList<GeoPolyLine2D> polyLines, IReadOnlyList<object> values)
            : base(values)
        {
            PolyLines = polyLines;
        }

        /// <summary>Partes da forma.</summary>
        public IReadOnlyList<GeoPolyLine2D> PolyLines { get; }
    }
}
