using System.Collections.Generic;

namespace Solribex.Presentation.View.Components.MapaShape.Layers.KDTree
{
    /// <summary>
    /// The layers of the map, by kind. A layer's index is its place in its list.
    /// </summary>
    public class LayerPrimitiveKdTree
    {
        internal readonly List<LayerKdTreeShapes> Pontos = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PolyLine = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> Polygono = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PontosArray = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PolylineArray = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PolygonResumido = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PontosMutable = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PolylineMutable = new List<LayerKdTreeShapes>();
        internal readonly List<LayerKdTreeShapes> PolygonoMutable = new List<LayerKdTreeShapes>();

        /// <summary>Layers of points: point telemetry, alarms and point shapes.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPontos => Pontos;

        /// <summary>Layers of lines: intermittent telemetry and line shapes.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolyLine => PolyLine;

        /// <summary>Layers of polygons: continuous telemetry and polygon shapes.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolygono => Polygono;

        /// <summary>Layers of summarised point telemetry.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPontosArray => PontosArray;

        /// <summary>Layers of summarised intermittent telemetry.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolylineArray => PolylineArray;

        /// <summary>Layers of summarised continuous telemetry.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolygonResumido => PolygonResumido;

        /// <summary>Layers of point shapes whose points change one by one.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPontosMutable => PontosMutable;

        /// <summary>Layers of line shapes whose lines change one by one.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolylineMutable => PolylineMutable;

        /// <summary>Layers of polygon shapes whose polygons change one by one.</summary>
        public IReadOnlyList<LayerKdTreeShapes> LayerPolygonoMutable => PolygonoMutable;
    }
}
