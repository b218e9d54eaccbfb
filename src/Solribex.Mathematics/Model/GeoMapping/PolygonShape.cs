using System.Collections.Generic;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// Forma poligonal: um ou mais polígonos (o contorno externo de cada parte) que dividem os mesmos atributos.
    /// </summary>
    public class PolygonShape : Shape
    {
        public PolygonShape(IReadOnlyList<GeoPolygon2D> polygons, IReadOnlyList<object> values)
            : base(values)
        {
            Polygons = polygons;
        }

        /// <summary>Polígonos da forma.</summary>
        public IReadOnlyList<GeoPolygon2D> Polygons { get; }
    }
}
