using System.Collections.Generic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// Forma de um <see cref="ShapeMap"/>: guarda os valores dos atributos do registro.
    /// </summary>
    public abstract class Shape
    {
        protected Shape(IReadOnlyList<object> values)
        {
            Values = values;
        }

        /// <summary>Valores dos atributos, na ordem de <see cref="ShapeMap.Columns"/>.</summary>
        public IReadOnlyList<object> Values { get; }
    }
}
