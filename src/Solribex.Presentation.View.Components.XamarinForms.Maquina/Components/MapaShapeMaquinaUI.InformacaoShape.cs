/*
 * Connects shape-information objects (sets of points, lines and polygons, each in a fixed and a
 * mutable form) to layers of MapaComponent, addressing every layer by an integer index. Each
 * *_CollectionChanged or *_PropertyChanged factory returns a delegate obtained through
 * HandlerPorChave, keyed by the factory's name and the index, and the delegate captures that
 * index. When it fires, the matching handler forwards visibility, legend, selected-column or
 * polygon-collection changes to the layer at that index. The Criar* methods build layers: each
 * flattens its items into parallel collections of geometry and five-value Sensors, works out a
 * zero-based column, and hands them to MapaComponent.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        /// <summary>
        /// The lambda captures index, so the handler targets one mutable polygon layer without
        /// reading it from the sender. Passing the factory's nameof together with index as the key
        /// lets HandlerPorChave tell this handler apart from other factories and other layers.
        /// </summary>
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler InformacaoShapePoligonoMutable_CollectionChanged(int index)
        {
            return HandlerPorChave<System.Collections.Specialized.NotifyCollectionChangedEventHandler>(nameof(InformacaoShapePoligonoMutable_CollectionChanged), index, () => (sender, args) => this.InformacaoShapePoligonoMutableCollectionChanged(sender, args, index));
        }
        private void InformacaoShapePoligonoMutableCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e, int index)
        {
            // With no mutable polygon collections left, every mutable polygon primitive is cleared
            // and the event's action is not looked at.
            if(ColecaoDeInformacaoShapePoligonoMutable == null)
            {
                ClearPolygonoPrimitivesMutable(true);
                return;
            }
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Only the Poligono of each new ShapePoligono is kept. They are appended to
                    // the layer as a batch, and NewStartingIndex is not used here.
                    var collectionPoligonos = new Collection<Solribex.Mathematics.Model.Geographic.GeoPolygon2D>();
                    foreach (ShapePoligono poligonoItem in e.NewItems)
                    {
                        collectionPoligonos.Add(poligonoItem.Poligono);
                    }
                    this.MapaComponent.AddToLayerPolygonosMutable(index, collectionPoligonos);
                    break;
                // Remove clears the whole layer at index, not just the removed polygons. Polygons
                // still in the collection are not re-added by this handler.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    base.ClearSpecificLayerPolygonMutablePolygon(index);
                    break;
                // Reset is handled the same way as Remove.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    base.ClearSpecificLayerPolygonMutablePolygon(index);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    // Each new item overwrites the polygon at its own position in the layer. For
                    // example, NewStartingIndex 3 with two new items replaces positions 3 and 4.
                    // Move has no case and leaves the layer unchanged.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        ShapePoligono shapePoligono = (ShapePoligono)e.NewItems[i];
                        this.MapaComponent.ReplaceToLayerPolygonMutable(index, e.NewStartingIndex + i, shapePoligono.Poligono);
                    }
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapePonto_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapePonto_PropertyChanged), index, () => (sender, args) => this.InformacaoShapePontoPropertyChanged(sender, args, index));
        }
        private void InformacaoShapePontoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            // The direct cast assumes this handler is attached only to InformacaoShapePonto
            // instances. Any other sender throws InvalidCastException.
            var informacao = (InformacaoShapePonto)sender;
            // Property names are matched as literal strings, so a renamed property stops being
            // forwarded. Changes to other properties are ignored.
            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visibility is applied through a helper on this class rather than a direct
                    // MapaComponent call.
                    ShowHideSpecificLayerPontos(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapePonto(index, informacao.Legenda);
                    break;
                case "Coluna":
                    // The column sent to the map is the enum's integer value minus one. An
                    // underlying value of 3 becomes 2. This differs from the explicit switch used
                    // by the Criar* methods.
                    this.MapaComponent.SetNewColunaInformacaoShapePonto(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapeLinha_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapeLinha_PropertyChanged), index, () => (sender, args) => this.InformacaoShapeLinhaPropertyChanged(sender, args, index));
        }
        private void InformacaoShapeLinhaPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            // Same pattern as the point handler, but for polyline layers, and the sender must be
            // an InformacaoShapeLinha.
            var informacao = (InformacaoShapeLinha)sender;
            switch (e.PropertyName)
            {
                case "Visivel":
                    ShowHideSpecificLayerPolyline(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapeLinha(index, informacao.Legenda);
                    break;
                case "Coluna":
                    this.MapaComponent.SetColunaInformacaoShapeLinha(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapePoligono_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapePoligono_PropertyChanged), index, () => (sender, args) => this.InformacaoShapePoligonoPropertyChanged(sender, args, index));
        }
        private void InformacaoShapePoligonoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            // The polygon variant requires an InformacaoShapePoligono sender and acts on the fixed
            // polygon layers.
            var informacao = (InformacaoShapePoligono)sender;
            switch (e.PropertyName)
            {
                case "Visivel":
                    ShowHideSpecificLayerPolygono(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapePolygono(index, informacao.Legenda);
                    break;
                case "Coluna":
                    this.MapaComponent.SetColunaInformacaoShapePolygono(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapePontoMutable_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapePontoMutable_PropertyChanged), index, () => (sender, args) => this.InformacaoShapePontoMutablePropertyChanged(sender, args, index));
        }
        /// <summary>
        /// The mutable point handler routes the same three properties to the mutable point layer
        /// methods. The index refers to that layer set.
        /// </summary>
        private void InformacaoShapePontoMutablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            var informacao = (InformacaoShapePonto)sender;
            switch (e.PropertyName)
            {
                case "Visivel":
                    ShowHideSpecificLayerPontualMutable(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapePontoMutable(index, informacao.Legenda);
                    break;
                case "Coluna":
                    this.MapaComponent.SetColunaInformacaoShapePontoMutable(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapeLinhaMutable_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapeLinhaMutable_PropertyChanged), index, () => (sender, args) => this.InformacaoShapeLinhaMutablePropertyChanged(sender, args, index));
        }
        private void InformacaoShapeLinhaMutablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            // The mutable line handler works like the fixed one but calls the mutable polyline
            // methods.
            var informacao = (InformacaoShapeLinha)sender;
            switch (e.PropertyName)
            {
                case "Visivel":
                    ShowHideSpecificLayerPolylineMutable(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapeLinhaMutable(index, informacao.Legenda);
                    break;
                case "Coluna":
                    this.MapaComponent.SetColunaInformacaoShapeLinhaMutable(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler InformacaoShapePoligonoMutable_PropertyChanged(int index)
        {
            return HandlerPorChave<System.ComponentModel.PropertyChangedEventHandler>(nameof(InformacaoShapePoligonoMutable_PropertyChanged), index, () => (sender, args) => this.InformacaoShapePoligonoMutablePropertyChanged(sender, args, index));
        }
        private void InformacaoShapePoligonoMutablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, int index)
        {
            // The mutable polygon handler pairs with the collection handler above. That one tracks
            // polygon membership, and this one tracks display properties.
            var informacao = (InformacaoShapePoligono)sender;
            switch (e.PropertyName)
            {
                case "Visivel":
                    ShowHideSpecificLayerPolygonoMutable(index, informacao.Visivel);
                    break;
                case "Legenda":
                    this.MapaComponent.SetNewLegendaInformacaoShapePolygonoMutable(index, informacao.Legenda);
                    break;
                case "Coluna":
                    this.MapaComponent.SetColunaInformacaoShapePolygonoMutable(index, ((int)informacao.Coluna) - 1);
                    break;
            }
        }
        private void CriarInformacaoShapePonto(InformacaoShapePonto informacaoShapePonto, int existingIndex = -1)
        {
            // Both queries are deferred and run only when ToArray is called below. They walk
            // Pontos in the same order, so position i pairs with sensor i.
            var positions = informacaoShapePonto.Pontos.Select(x => x.Ponto);
            // Each Sensors holds the item's five column values in order Coluna1 to Coluna5.
            var sensors = informacaoShapePonto.Pontos.Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 }));
            // Coluna2 to Coluna5 map to 1 to 4. Coluna1 and any other value fall back to 0, so an
            // unexpected value selects the first column instead of failing.
            var colunaSelecionada = informacaoShapePonto.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0
            };
            // The geometry and sensor sequences are copied into Collections here. The layer is
            // given the legend, column and visibility of the source object. existingIndex defaults
            // to -1 when the caller supplies none.
            this.MapaComponent.CriarLayerShapePontosKdTree(new Collection<Solribex.Mathematics.Model.Geographic.Position2D>(positions.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapePonto.Legenda, colunaSelecionada, false, existingIndex, informacaoShapePonto.Visivel);

        }
        private void CriarInformacaoShapeLinha(InformacaoShapeLinha informacaoShapeLinha, int existingIndex = -1)
        {
            // Each entry's GeoPolyLine2D is taken in the same order as the sensor values built
            // next.
            var geoPolyLines2D = informacaoShapeLinha.Linhas.Select(x => x.Linha);
            var sensors = informacaoShapeLinha.Linhas.Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 })); // multiplas linhas para um conjunto
            // Same column mapping as for points: Coluna2 to Coluna5 become 1 to 4, and everything
            // else becomes 0.
            var colunaSelecionada = informacaoShapeLinha.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0
            };
            // Lines and sensors are passed as two equally long collections, one entry per line,
            // along with the shared legend, column, index and visibility.
            this.MapaComponent.CriarLayerShapePolyLineKdTree(new Collection<Solribex.Mathematics.Model.Geographic.GeoPolyLine2D>(geoPolyLines2D.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapeLinha.Legenda, colunaSelecionada, false, existingIndex, informacaoShapeLinha.Visivel);
        }
        private void CriarInformacaoShapePoligono(InformacaoShapePoligono informacaoShapePoligono, int existingIndex = -1)
        {
            // Each polygon's geometry is taken in the same order as its sensor values on the next
            // line.
            var poligonos = informacaoShapePoligono.Poligonos.Select(x => x.Poligono); // multiplos poligonos para um conjunto
            var sensors = informacaoShapePoligono.Poligonos.Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 }));
            // The selected column is turned into a zero-based index, and unmatched values fall to
            // 0.
            var colunaSelecionada = informacaoShapePoligono.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0
            };
            // Builds the polygon layer from parallel polygon and sensor collections, passing
            // existingIndex and the current visibility.
            this.MapaComponent.CriarLayerShapePolygonosKdTree(new Collection<Solribex.Mathematics.Model.Geographic.GeoPolygon2D>(poligonos.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapePoligono.Legenda, colunaSelecionada, 
                false, existingIndex, informacaoShapePoligono.Visivel);
        }
        /// <summary>
        /// Prepares data exactly as CriarInformacaoShapePonto does but sends it to
        /// CriarLayerPontosMutable. Later changes therefore go through the mutable point handlers.
        /// </summary>
        private void CriarInformacaoPontoMutable(InformacaoShapePonto informacaoShapePonto, int existingIndex = -1)
        {
            var positions = informacaoShapePonto.Pontos.Select(x => x.Ponto);
            var sensors = informacaoShapePonto.Pontos.Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 }));
            // The column mapping matches the fixed point layer: Coluna2 to Coluna5 become 1 to 4,
            // otherwise 0.
            var colunaSelecionada = informacaoShapePonto.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0
            };
            // Positions and sensors are materialized here, and the layer starts with the source
            // object's legend and visibility.
            this.MapaComponent.CriarLayerPontosMutable(new Collection<Solribex.Mathematics.Model.Geographic.Position2D>(positions.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapePonto.Legenda, colunaSelecionada, false, existingIndex, informacaoShapePonto.Visivel);

        }
        private void CriarInformacaoLinhaMutable(InformacaoShapeLinha informacaoShapeLinha, int existingIndex = -1)
        {
            // Each line's geometry is taken in the same order as its sensor values.
            var geoPolyLines2D = informacaoShapeLinha.Linhas.Select(x => x.Linha);
            var sensors = informacaoShapeLinha.Linhas.Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 })); // multiplas linhas para um conjunto
            // The column becomes a zero-based index, with 0 as the fallback for Coluna1 or any
            // unmatched value.
            var colunaSelecionada = informacaoShapeLinha.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0
            };
            // Same arguments as the fixed line layer, but the layer is created through
            // CriarLayerPolyLineMutable.
            this.MapaComponent.CriarLayerPolyLineMutable(new Collection<Solribex.Mathematics.Model.Geographic.GeoPolyLine2D>(geoPolyLines2D.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapeLinha.Legenda, colunaSelecionada, false, existingIndex, informacaoShapeLinha.Visivel);
        }
    }
}
