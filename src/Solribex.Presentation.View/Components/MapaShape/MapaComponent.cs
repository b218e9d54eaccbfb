/*
 * Keeps the state a map view draws from and announces each change through OnPropertyChanged,
 * naming the property that changed. Layers live in the nine kind lists of LayerPrimitiveKdTree,
 * and the public methods of each kind pass that kind's list to one shared helper, so a layer is
 * addressed by its kind plus its index in that list. Vehicles, images and the manoeuvre arrow are
 * held beside the layers, and vehicle selection is tracked by index. Creating one of the first
 * three kinds of layer records its index in the matching Current index property; creating a
 * mutable layer records none.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.MapaShape
{
    /// <summary>
    /// Map that draws layers of points, lines and polygons coloured by their legends, vehicles, images and the
    /// manoeuvre arrow.
    /// </summary>
    public class MapaComponent : Component
    {
        /// <summary>
        /// Callers read this list through Veiculos. Every method here that changes the list or one
        /// of its vehicles raises a change named Veiculos.
        /// </summary>
        readonly List<VeiculoMapa> veiculos = new List<VeiculoMapa>();
        /// <summary>
        /// An image's place in this list is its index, and ImageIndexDictionary maps each name to
        /// that index; the two are filled and cleared together.
        /// </summary>
        readonly List<ImagemMapa> imagens = new List<ImagemMapa>();
        double distanciaMinimaKdTree;
        bool navigationMode;
        ArcDegree rotacaoMapa;

        public MapaComponent(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory)
        {
        }

        #region Layers

        /// <summary>
        /// One instance lasts for the component's lifetime. The helpers change the lists inside it
        /// and then raise a change named LayerPrimitiveKdTree rather than replacing it.
        /// </summary>
        public LayerPrimitiveKdTree LayerPrimitiveKdTree { get; } = new LayerPrimitiveKdTree();

        /// <summary>Index of the last layer of points created (-1: none).</summary>
        public int CurrentLayerPontosIndex { get; set; } = -1;

        /// <summary>
        /// Set by CriarLayerShapePolyLineKdTree to the index its layer ended at; it is -1 until
        /// then.
        /// </summary>
        public int CurrentLayerPolylineIndex { get; set; } = -1;

        /// <summary>
        /// The polygon counterpart, set by CriarLayerShapePolygonosKdTree.
        /// </summary>
        public int CurrentLayerPolygonIndex { get; set; } = -1;

        /// <summary>
        /// Starts at -1 like the others, meaning no summarised point layer.
        /// </summary>
        public int CurrentLayerPontosArrayIndex { get; set; } = -1;

        public int CurrentLayerPolylineArrayIndex { get; set; } = -1;

        public int CurrentLayerPolygonResumidoIndex { get; set; } = -1;

        /// <summary>
        /// Shortest distance, in metres, between two items the map tells apart when it looks an item up.
        /// </summary>
        public double DistanciaMinimaKdTree
        {
            get => distanciaMinimaKdTree;
            // Equal values return early, so listeners hear only real changes. The comparison is
            // exact, so any difference in the double, however small, raises a change.
            set { if (distanciaMinimaKdTree == value) return; distanciaMinimaKdTree = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The positions are cast to object so that one CriarLayer serves every geometry kind.
        /// existingIndex decides between rebuilding in place and appending, and the index the layer
        /// ends at becomes CurrentLayerPontosIndex.
        /// </summary>
        public void CriarLayerShapePontosKdTree(Collection<Position2D> posicoes, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CurrentLayerPontosIndex = CriarLayer(LayerPrimitiveKdTree.Pontos, posicoes.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        public void CriarLayerShapePolyLineKdTree(Collection<GeoPolyLine2D> linhas, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CurrentLayerPolylineIndex = CriarLayer(LayerPrimitiveKdTree.PolyLine, linhas.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        public void CriarLayerShapePolygonosKdTree(Collection<GeoPolygon2D> poligonos, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CurrentLayerPolygonIndex = CriarLayer(LayerPrimitiveKdTree.Polygono, poligonos.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        /// <summary>
        /// Appends positions to an existing layer, each with empty sensor values. An index outside
        /// the list throws ArgumentOutOfRangeException from List&lt;T&gt;.
        /// </summary>
        public void AddToLayerKdTreePontos(int existingIndex, Collection<Position2D> newList) => Adicionar(LayerPrimitiveKdTree.Pontos, existingIndex, newList);

        public void AddToLayerKdTreePolyline(int existingIndex, Collection<GeoPolyLine2D> newList) => Adicionar(LayerPrimitiveKdTree.PolyLine, existingIndex, newList);

        public void AddToLayerKdTreePolygonos(int existingIndex, Collection<GeoPolygon2D> newList) => Adicionar(LayerPrimitiveKdTree.Polygono, existingIndex, newList);

        /// <summary>
        /// The new legend recolours the whole layer, because the layer's Cores is recomputed from
        /// LegendaStrategy on each read.
        /// </summary>
        public void SetNewLegendaInformacaoShapePonto(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.Pontos, index, legenda);

        public void SetNewLegendaInformacaoShapeLinha(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolyLine, index, legenda);

        public void SetNewLegendaInformacaoShapePolygono(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.Polygono, index, legenda);

        /// <summary>
        /// Changes which sensor value each item's colour is looked up from; the geometries and
        /// values themselves stay as they are.
        /// </summary>
        public void SetNewColunaInformacaoShapePonto(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.Pontos, index, coluna);

        public void SetColunaInformacaoShapeLinha(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.PolyLine, index, coluna);

        public void SetColunaInformacaoShapePolygono(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.Polygono, index, coluna);

        /// <summary>Empties the layers of points: only the marked ones (telemetry and alarms) or all.</summary>
        public void ClearPontosPrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.Pontos, onlyMarked);

        public void ClearPolyLinePrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.PolyLine, onlyMarked);

        public void ClearPolygonoPrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.Polygono, onlyMarked);

        /// <summary>
        /// Emptied layers stay in their list, so their indices and the Current index properties
        /// still point at the same layers.
        /// </summary>
        public void ClearPontosArrayPrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.PontosArray, onlyMarked);

        public void ClearPolylinesArrayPrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.PolylineArray, onlyMarked);

        public void ClearPolygonArrayPrimitives(bool onlyMarked) => LimparLayers(LayerPrimitiveKdTree.PolygonResumido, onlyMarked);

        #endregion Layers

        #region Layers Mutable

        /// <summary>
        /// Same build as CriarLayerShapePontosKdTree but into PontosMutable, and the returned index
        /// is discarded, so callers keep track of mutable layer indices themselves.
        /// </summary>
        public void CriarLayerPontosMutable(Collection<Position2D> posicoes, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CriarLayer(LayerPrimitiveKdTree.PontosMutable, posicoes.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        public void CriarLayerPolyLineMutable(Collection<GeoPolyLine2D> linhas, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CriarLayer(LayerPrimitiveKdTree.PolylineMutable, linhas.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        public void CriarLayerPolygonosMutable(Collection<GeoPolygon2D> poligonos, Collection<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            CriarLayer(LayerPrimitiveKdTree.PolygonoMutable, poligonos.Cast<object>(), sensors, legenda, coluna, marcado, existingIndex, visivel);
        }

        /// <summary>
        /// Like the non-mutable Add methods, each added item gets empty sensor values.
        /// </summary>
        public void AddToLayerPontosMutable(int index, Collection<Position2D> newList) => Adicionar(LayerPrimitiveKdTree.PontosMutable, index, newList);

        public void AddToLayerPolylineMutable(int index, Collection<GeoPolyLine2D> newList) => Adicionar(LayerPrimitiveKdTree.PolylineMutable, index, newList);

        public void AddToLayerPolygonosMutable(int index, Collection<GeoPolygon2D> newList) => Adicionar(LayerPrimitiveKdTree.PolygonoMutable, index, newList);

        /// <summary>
        /// Swaps one item's geometry in place; its sensor values and the layer's item count stay.
        /// An itemIndex outside the layer throws from List&lt;T&gt;.
        /// </summary>
        public void ReplaceToLayerPontosMutable(int index, int itemIndex, Position2D ponto) => Substituir(LayerPrimitiveKdTree.PontosMutable, index, itemIndex, ponto);

        public void ReplaceToLayerPolylineMutable(int index, int itemIndex, GeoPolyLine2D linha) => Substituir(LayerPrimitiveKdTree.PolylineMutable, index, itemIndex, linha);

        public void ReplaceToLayerPolygonMutable(int index, int itemIndex, GeoPolygon2D poligono) => Substituir(LayerPrimitiveKdTree.PolygonoMutable, index, itemIndex, poligono);

        public void SetNewLegendaInformacaoShapePontoMutable(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PontosMutable, index, legenda);

        public void SetNewLegendaInformacaoShapeLinhaMutable(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolylineMutable, index, legenda);

        public void SetNewLegendaInformacaoShapePolygonoMutable(int index, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolygonoMutable, index, legenda);

        public void SetColunaInformacaoShapePontoMutable(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.PontosMutable, index, coluna);

        public void SetColunaInformacaoShapeLinhaMutable(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.PolylineMutable, index, coluna);

        public void SetColunaInformacaoShapePolygonoMutable(int index, int coluna) => MudarColuna(LayerPrimitiveKdTree.PolygonoMutable, index, coluna);

        /// <summary>Removes every layer of mutable points; the map is redrawn when asked.</summary>
        public void ClearPontosPrimitivesMutable(bool invalidateDraw) => RemoverLayers(LayerPrimitiveKdTree.PontosMutable, invalidateDraw);

        /// <summary>
        /// Unlike the Clear Primitives methods, this removes the layers themselves, so their
        /// indices no longer exist. With invalidateDraw false no change is raised, and listeners
        /// learn of the removal only at the next raised change.
        /// </summary>
        public void ClearPolyLinePrimitivesMutable(bool invalidateDraw) => RemoverLayers(LayerPrimitiveKdTree.PolylineMutable, invalidateDraw);

        public void ClearPolygonoPrimitivesMutable(bool invalidateDraw) => RemoverLayers(LayerPrimitiveKdTree.PolygonoMutable, invalidateDraw);

        #endregion Layers Mutable

        #region Vehicles

        /// <summary>
        /// A read-only view over the live list, so it reflects later adds and removes.
        /// </summary>
        public IReadOnlyList<VeiculoMapa> Veiculos => veiculos;

        /// <summary>Index of the selected vehicle (-1: none).</summary>
        public int SelectedVehicleIndex { get; private set; } = -1;

        /// <summary>Centre of the map, on the selected vehicle when its selection asked for it.</summary>
        public Position2D Centro { get; private set; }

        /// <summary>The map turns with the selected vehicle (heading up) instead of keeping North up.</summary>
        public bool NavigationMode
        {
            get => navigationMode;
            set { if (navigationMode == value) return; navigationMode = value; OnPropertyChanged(); }
        }

        /// <summary>Angle the map is turned by: the selected vehicle's heading in navigation mode.</summary>
        public ArcDegree RotacaoMapa
        {
            get => rotacaoMapa;
            // Only code in this assembly can turn the map; the setter ignores an angle equal to
            // the current one.
            internal set { if (rotacaoMapa == value) return; rotacaoMapa = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// With centralizar true, the index must name an existing vehicle, because its position is
        /// read; with false, Centro stays where it was.
        /// </summary>
        public void SelectVehicle(int index, bool centralizar)
        {
            SelectedVehicleIndex = index;
            if (centralizar)
                Centro = veiculos[index].Posicao;
            // SelectedVehicleIndex has a private setter that raises nothing, so the change is
            // raised here by name.
            OnPropertyChanged(nameof(SelectedVehicleIndex));
        }

        /// <summary>
        /// Only the index resets; Centro keeps its last value.
        /// </summary>
        public void UnselectAllVehicles()
        {
            SelectedVehicleIndex = -1;
            OnPropertyChanged(nameof(SelectedVehicleIndex));
        }

        /// <summary>Moves the selected vehicle to the GPS position.</summary>
        internal void MoveSelectedVehicle(Position2D posicao)
        {
            // With no vehicle selected, the position is dropped and nothing is raised.
            if (SelectedVehicleIndex < 0)
                return;
            // The vehicle stored in the list is changed in place; the list itself is unchanged,
            // yet the change is raised as Veiculos.
            veiculos[SelectedVehicleIndex].Posicao = posicao;
            OnPropertyChanged(nameof(Veiculos));
        }

        /// <summary>Turns a vehicle (-1: the selected one) to the heading.</summary>
        internal void RotateVehicle(ArcDegree heading, int index)
        {
            // A negative index means the selected vehicle; if no vehicle is selected either,
            // nothing happens. Example: index -1 with vehicle 2 selected turns vehicle 2.
            index = index < 0 ? SelectedVehicleIndex : index;
            if (index < 0)
                return;
            veiculos[index].Heading = heading;
            OnPropertyChanged(nameof(Veiculos));
        }

        public virtual void ClearAllVehicles()
        {
            veiculos.Clear();
            // The selection is dropped, since no index is left for it to point at.
            SelectedVehicleIndex = -1;
            OnPropertyChanged(nameof(Veiculos));
        }

        protected void AdicionarVeiculo(VeiculoMapa veiculo)
        {
            veiculos.Add(veiculo);
            OnPropertyChanged(nameof(Veiculos));
        }

        /// <summary>
        /// Keeps the selection on the same vehicle after a removal: removing the selected vehicle
        /// clears the selection, and removing an earlier one shifts the index down by one.
        /// </summary>
        protected void RemoverVeiculo(int index)
        {
            veiculos.RemoveAt(index);
            // Example: with vehicle 3 selected, removing 1 leaves 2 selected, removing 3 leaves
            // none, and removing 5 leaves 3.
            if (SelectedVehicleIndex == index)
                SelectedVehicleIndex = -1;
            else if (SelectedVehicleIndex > index)
                SelectedVehicleIndex--;
            OnPropertyChanged(nameof(Veiculos));
        }

        #endregion Vehicles

        #region Images

        public IReadOnlyList<ImagemMapa> Imagens => imagens;

        /// <summary>Index of each image by its name.</summary>
        public Dictionary<string, int> ImageIndexDictionary { get; } = new Dictionary<string, int>();

        /// <summary>Draws the named image at one more position.</summary>
        internal void AddImage(string nome, Position2D posicao)
        {
            // The first position for a name creates its image at the end of the list and records
            // that index; later calls with the same name only add positions. Example: adding a
            // name twice makes one image at index 0 with two positions.
            if (!ImageIndexDictionary.TryGetValue(nome, out var index))
            {
                imagens.Add(new ImagemMapa(nome));
                index = imagens.Count - 1;
                ImageIndexDictionary.Add(nome, index);
            }
            // Duplicate positions are kept, and each call adds one more place the image is drawn.
            imagens[index].PosicoesLista.Add(posicao);
            OnPropertyChanged(nameof(Imagens));
        }

        public void HideShowAllImages(bool show)
        {
            // Sets the visibility of every image, then raises a single change for the whole list.
            foreach (var imagem in imagens)
                imagem.Visivel = show;
            OnPropertyChanged(nameof(Imagens));
        }

        public void HideShowSpecificImage(bool show, int index)
        {
            // index is the image's place in Imagens, as found through ImageIndexDictionary.
            imagens[index].Visivel = show;
            OnPropertyChanged(nameof(Imagens));
        }

        public void ClearAllImages()
        {
            imagens.Clear();
            // Both are cleared together; clearing only the list would leave names mapped to
            // indices that no longer exist.
            ImageIndexDictionary.Clear();
            OnPropertyChanged(nameof(Imagens));
        }

        #endregion Images

        #region Manobra

        /// <summary>The manoeuvre arrow drawn on the map (null: none).</summary>
        public (float Size, Paint Paint, Position2D Position, ArcDegree Angle, bool Direita)? Manobra { get; private set; }

        public void SetManobra(float size, Paint paint, Position2D position, ArcDegree angle, bool direita)
        {
            // Each call replaces the whole tuple, so one arrow is shown at a time.
            Manobra = (size, paint, position, angle, direita);
            OnPropertyChanged(nameof(Manobra));
        }

        #endregion Manobra

        #region Layer helpers

        /// <summary>
        /// Builds a layer from geometries and their sensor values: again at <paramref name="existingIndex"/>, or as a
        /// new layer at the end. Returns its index.
        /// </summary>
        protected int CriarLayer(List<LayerKdTreeShapes> layers, IEnumerable<object> geometrias, IEnumerable<Sensors> sensors, LegendWithPaint legenda, int coluna, bool marcado, int existingIndex, bool visivel)
        {
            // A fresh layer is built each time, so rebuilding at an existing index replaces its
            // items, legend, column and flags rather than adding to them.
            var layer = new LayerKdTreeShapes(legenda, coluna, marcado, visivel);
            // Zip pairs geometries and sensor values by position and stops at the shorter
            // sequence, so extras on either side are dropped. Example: 5 positions and 3 sensor
            // entries give a layer of 3 items.
            foreach (var (geometria, valores) in geometrias.Zip(sensors))
                layer.Adicionar(geometria, valores);

            // An index in range is rebuilt in place, while -1 or any index past the end appends
            // instead. Example: with 2 layers, existingIndex 1 replaces the second layer, and
            // existingIndex 7 adds a third and returns 2.
            if (existingIndex >= 0 && existingIndex < layers.Count)
                layers[existingIndex] = layer;
            else
            {
                layers.Add(layer);
                existingIndex = layers.Count - 1;
            }
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
            return existingIndex;
        }

        internal void Adicionar<T>(List<LayerKdTreeShapes> layers, int index, IEnumerable<T> geometrias)
        {
            // Every added geometry gets its own sensor entry, built from null, so Geometrias and
            // Sensores keep the same length.
            foreach (var geometria in geometrias)
                layers[index].Adicionar(geometria, new Sensors(null));
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        internal void Substituir(List<LayerKdTreeShapes> layers, int index, int itemIndex, object geometria)
        {
            // Only the geometry changes; the item keeps its sensor values and therefore its
            // colour.
            layers[index].Substituir(itemIndex, geometria);
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        internal void MudarLegenda(List<LayerKdTreeShapes> layers, int index, LegendWithPaint legenda)
        {
            layers[index].LegendaStrategy = legenda;
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        internal void MudarColuna(List<LayerKdTreeShapes> layers, int index, int coluna)
        {
            layers[index].Coluna = coluna;
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        internal void MostrarLayer(List<LayerKdTreeShapes> layers, int index, bool visivel)
        {
            // Shows or hides the layer without touching its items, legend or column.
            layers[index].Visivel = visivel;
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        /// <summary>Empties one layer; it keeps its index.</summary>
        internal void LimparLayer(List<LayerKdTreeShapes> layers, int index)
        {
            layers[index].Limpar();
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        void LimparLayers(List<LayerKdTreeShapes> layers, bool onlyMarked)
        {
            // With onlyMarked true, only marked layers pass the filter; with false, every layer
            // does. The layers stay in the list either way.
            foreach (var layer in layers.Where(l => l.Marcado || !onlyMarked))
                layer.Limpar();
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        void RemoverLayers(List<LayerKdTreeShapes> layers, bool invalidateDraw)
        {
            // The list is emptied, so every index into this kind is gone, and the next layer
            // created here gets index 0.
            layers.Clear();
            if (invalidateDraw)
                OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        #endregion Layer helpers
    }
}
