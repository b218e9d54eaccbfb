using System.Collections.Generic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// Mapa de formas lido de um shapefile: as colunas da tabela de atributos e as formas com seus valores.
    /// </summary>
    public class ShapeMap
    {
        public ShapeMap(IReadOnlyList<string> columns, IReadOnlyList<Shape> shapes)
        {
            Columns = columns;
            Shapes = shapes;
        }

        /// <summary>Nomes das colunas de atributos.</summary>
        public IReadOnlyList<string> Columns { get; }

        /// <summary>Formas do mapa, na ordem dos registros.</summary>
        public IReadOnlyList<Shape> Shapes { get; }
    }
}
