using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.MapaShape.Layers.KDTree
{
    /// <summary>
    /// One layer of the map: its items (a geometry and the sensor values read there), the legend and column that
    /// colour them, and whether it is shown.
    /// </summary>
    public class LayerKdTreeShapes
    {
        readonly List<object> geometrias = new List<object>();
        readonly List<Sensors> sensores = new List<Sensors>();

        internal LayerKdTreeShapes(LegendWithPaint legenda, int coluna, bool marcado, bool visivel)
        {
            LegendaStrategy = legenda;
            Coluna = coluna;
            Marcado = marcado;
            Visivel = visivel;
        }

        /// <summary>
        /// Geometry of each item: a Position2D, a polyline, an edge or a polygon, as the layer's kind.
        /// </summary>
        public IReadOnlyList<object> Geometrias => geometrias;

        /// <summary>
        /// Sensor values of each item.
        /// </summary>
        public IReadOnlyList<Sensors> Sensores => sensores;

        /// <summary>
        /// Colour of each item: the legend's colour for the value of the selected column.
        /// </summary>
        public IReadOnlyList<Color> Cores => sensores.Select(s => LegendaStrategy.ObterCor(s.Valor(Coluna))).ToArray();

        public LegendWithPaint LegendaStrategy { get; internal set; }

        /// <summary>
        /// Column of the sensor values that the legend colours.
        /// </summary>
        public int Coluna { get; internal set; }

        /// <summary>
        /// Marked layers (telemetry and alarms) are the ones a clear of only the marked layers empties.
        /// </summary>
        public bool Marcado { get; }

        public bool Visivel { get; internal set; }

        internal void Adicionar(object geometria, Sensors sensors)
        {
            geometrias.Add(geometria);
            sensores.Add(sensors);
        }

        internal void Substituir(int indice, object geometria)
        {
            geometrias[indice] = geometria;
        }

        internal void Limpar()
        {
            geometrias.Clear();
            sensores.Clear();
        }
    }
}
