/*
 * Keeps the map's drawn layers in step with several observable collections of telemetry, alarm and
 * shape data held by this map component. Each outer-collection handler reacts to one kind of
 * change. On Add it wires handlers onto each new item and onto that item's inner collection, then
 * builds the item's layer. On Remove it detaches those handlers and clears the layer, and on Reset
 * it clears a whole group of primitives. Telemetry and alarm groups are found again through
 * MapaComponentMaquina dictionaries keyed by Identidade, while shape items are tied to their
 * position in the outer collection. That position is captured in per-index handlers made through
 * HandlerPorChave, and the inner handlers use it to push added, replaced or cleared geometry into
 * MapaComponent layers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Presentation.View.Components.Maquina.MapaShape;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        #region TelemetriaIntermitente
        /// <summary>
        /// Handles changes to the outer collection of intermittent telemetry groups, which are
        /// drawn as polylines; Move and Replace have no case in the switch, so they change nothing
        /// on the map.
        /// </summary>
        private void ColecaoTelemetriaIntermitente_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The typed foreach casts each new item and throws InvalidCastException if the
                    // outer collection holds another type; detaching both handlers before
                    // attaching them leaves exactly one subscription even when the same group
                    // arrives again.
                    foreach (ColecaoTelemetriaIntermitente colecaoTelemetriaIntermitente in e.NewItems)
                    {
                        //to prevent double subscribing
                        colecaoTelemetriaIntermitente.Telemetrias.CollectionChanged -= TelemetriasIntermitente_CollectionChanged;
                        colecaoTelemetriaIntermitente.PropertyChanged -= TelemetriaIntermitente_PropertyChanged;
                        //subscribe to events
                        colecaoTelemetriaIntermitente.Telemetrias.CollectionChanged += TelemetriasIntermitente_CollectionChanged;
                        colecaoTelemetriaIntermitente.PropertyChanged += TelemetriaIntermitente_PropertyChanged;
                        //add the Telemetria thing
                        CriarTelemetriaIntermitente(colecaoTelemetriaIntermitente);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Builds the set of removed groups as old items minus new items; for a
                    // standard Remove event NewItems is null, so the new list stays empty and
                    // every old item counts as removed.
                    var colecaoTelemetriaIntermitenteNewCollection = new Collection<ColecaoTelemetriaIntermitente>();
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            colecaoTelemetriaIntermitenteNewCollection.Add((ColecaoTelemetriaIntermitente)item);
                        }
                    }
                    var colecaoTelemetriaIntermitenteOldCollection = new Collection<ColecaoTelemetriaIntermitente>();
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            colecaoTelemetriaIntermitenteOldCollection.Add((ColecaoTelemetriaIntermitente)item);
                        }
                    }
                    // Except uses the item type's default equality and yields each distinct item
                    // once, so a group listed twice in OldItems is handled once; it is evaluated
                    // lazily by the foreach below.
                    var colecaoTelemetriaIntermitenteItensRemovidos = colecaoTelemetriaIntermitenteOldCollection.Except(colecaoTelemetriaIntermitenteNewCollection);
                    foreach (var colecaoTelemetriaIntermitente in colecaoTelemetriaIntermitenteItensRemovidos)
                    {
                        colecaoTelemetriaIntermitente.Telemetrias.CollectionChanged -= TelemetriasIntermitente_CollectionChanged;
                        colecaoTelemetriaIntermitente.PropertyChanged -= TelemetriaIntermitente_PropertyChanged;
                        // The polyline layer is found by Identidade in
                        // TelemetriaIntermitenteLayerPolylineIndexDictionary, and the indexer
                        // throws KeyNotFoundException for an Identidade with no entry, so every
                        // removed group must already have one.
                        ClearSpecificLayerPolyline(MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary[colecaoTelemetriaIntermitente.Identidade]);
                    }
                    break;
                // Reset carries no item list, so instead of one layer the whole polyline primitive
                // group is cleared, with the flag true; the shape-line Reset clears the same group
                // with false.
                case NotifyCollectionChangedAction.Reset:
                    //remove all Telemetria intermitente shapes
                    ClearPolyLinePrimitives(true);
                    break;
            }
        }
        #endregion

        #region TelemetriaContinua
        /// <summary>
        /// Same add, remove and reset flow as the intermittent handler, for continuous telemetry
        /// groups whose shapes are polygons.
        /// </summary>
        private void ColecaoTelemetriaContinuas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ColecaoTelemetriaContinua colecaoTelemetriaContinua in e.NewItems)
                    {
                        colecaoTelemetriaContinua.PropertyChanged -= TelemetriaContinua_PropertyChanged;
                        // The inner handler chosen depends on LegendaSecao as read at add time:
                        // groups with it set get TelemetriasContinuasSecao_CollectionChanged, the
                        // rest get TelemetriasContinuas_CollectionChanged.
                        colecaoTelemetriaContinua.PropertyChanged += TelemetriaContinua_PropertyChanged;

                        //subscribe to telemetrias events
                        if (colecaoTelemetriaContinua.LegendaSecao)
                            colecaoTelemetriaContinua.Telemetrias.CollectionChanged +=
                                TelemetriasContinuasSecao_CollectionChanged;
                        else
                            colecaoTelemetriaContinua.Telemetrias.CollectionChanged +=
                                TelemetriasContinuas_CollectionChanged;

                        //add the Telemetria thing
                        CriarTelemetriaContinua(colecaoTelemetriaContinua);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // As in the intermittent case, the removed groups are the old items minus any
                    // new items; a null list leaves its side empty.
                    var colecaoTelemetriaContinuasNewCollection = new Collection<ColecaoTelemetriaContinua>();
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            colecaoTelemetriaContinuasNewCollection.Add((ColecaoTelemetriaContinua) item);
                        }
                    }
                    var colecaoTelemetriaContinuasOldCollection = new Collection<ColecaoTelemetriaContinua>();
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            colecaoTelemetriaContinuasOldCollection.Add((ColecaoTelemetriaContinua) item);
                        }
                    }
                    var colecaoTelemetriaContinuasItensRemovidos = colecaoTelemetriaContinuasOldCollection.Except(
                        colecaoTelemetriaContinuasNewCollection);
                    foreach (var colecaoTelemetriaContinua in colecaoTelemetriaContinuasItensRemovidos)
                    {
                        // Both inner handlers are detached because LegendaSecao is not checked
                        // here; taking off a handler that was never attached does nothing for a C#
                        // event, so this is harmless whichever one was used.
                        colecaoTelemetriaContinua.PropertyChanged -= TelemetriaContinua_PropertyChanged;
                        colecaoTelemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuasSecao_CollectionChanged;
                        colecaoTelemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuas_CollectionChanged;
                        // The polygon layer is looked up by Identidade in
                        // TelemetriaContinuaLayerPolygonIndexDictionary; a missing key throws
                        // KeyNotFoundException.
                        ClearSpecificLayerPolygon(
                            MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary[colecaoTelemetriaContinua.Identidade]);
                    }
                    break;
                // Reset clears the whole polygon primitive group with the flag true, the same call
                // the shape-polygon Reset makes with false.
                case NotifyCollectionChangedAction.Reset:
                    //remove all telemetrias continuas shapes
                    ClearPolygonoPrimitives(true);
                    break;
            }
        }
        #endregion

        #region ApontamentoAlarmeResumido
        /// <summary>
        /// Same flow for summarized alarm groups, watching each group's Alarmes collection; their
        /// shapes live in the point layers.
        /// </summary>
        private void
            ColecaoApontamentoAlarmeResumido_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ColecaoApontamentoAlarmeResumido colecaoApontamentoAlarmeResumido in e.NewItems)
                    {
                        //to prevent double subscribing
                        colecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged -=
                            ApontamentoAlarmeResumido_CollectionChanged;
                        colecaoApontamentoAlarmeResumido.PropertyChanged -=
                            ApontamentoAlarmeResumido_PropertyChanged;

                        //subscribe to events
                        colecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged +=
                            ApontamentoAlarmeResumido_CollectionChanged;
                        colecaoApontamentoAlarmeResumido.PropertyChanged += ApontamentoAlarmeResumido_PropertyChanged;
                        //add the Apontamentos Alarmes Informativo
                        CriarApontamentoAlarmeResumido(colecaoApontamentoAlarmeResumido);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removed alarm groups are the old items minus any new items, built the same
                    // way as for the telemetry groups.
                    var colecaoApontamentoAlarmeResumidoNewCollection =
                        new Collection<ColecaoApontamentoAlarmeResumido>();
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            colecaoApontamentoAlarmeResumidoNewCollection.Add((ColecaoApontamentoAlarmeResumido) item);
                        }
                    }
                    var colecaoApontamentoAlarmeResumidoOldCollection =
                        new Collection<ColecaoApontamentoAlarmeResumido>();
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            colecaoApontamentoAlarmeResumidoOldCollection.Add((ColecaoApontamentoAlarmeResumido) item);
                        }
                    }
                    var colecaoApontamentoAlarmeResumidoItensRemovidos =
                        colecaoApontamentoAlarmeResumidoOldCollection.Except(
                            colecaoApontamentoAlarmeResumidoNewCollection);
                    foreach (var colecaoApontamentoAlarmeResumido in colecaoApontamentoAlarmeResumidoItensRemovidos)
                    {
                        colecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged -=
                            ApontamentoAlarmeResumido_CollectionChanged;
                        colecaoApontamentoAlarmeResumido.PropertyChanged -=
                            ApontamentoAlarmeResumido_PropertyChanged;
                        // Removed alarm groups are located through
                        // TelemetriaPontualLayerPontosIndexDictionary keyed by Identidade, and a
                        // missing key throws KeyNotFoundException.
                        ClearSpecificColecaoApontamentoAlarmeResumido(
                            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[
                                colecaoApontamentoAlarmeResumido.Identidade]);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears all point primitives with the flag true, while the shape-point
                    // Reset clears the same group with false.
                    ClearPontosPrimitives(true);
                    break;
            }
        }
        #endregion

        #region InformacaoShapePonto
        /// <summary>
        /// Handles the outer collection of point shape items, where an item's layer is identified
        /// by its position in that collection rather than by an identity.
        /// </summary>
        private void ColecaoInformacaoShapePonto_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    // index starts at NewStartingIndex and grows by one per item, so with
                    // NewStartingIndex 2 and two new items the handlers are keyed 2 and 3; the
                    // collection handler for a key comes from the HandlerPorChave cache, which is
                    // why the -= can drop an earlier += made for the same position.
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        // MapaComponent.CurrentLayerPontosIndex is advanced once per added item,
                        // before that item's handlers and layer are set up.
                        MapaComponent.CurrentLayerPontosIndex++;
                        informacaoShapePonto.Pontos.CollectionChanged -=
                            InformacaoShapePonto_CollectionChanged(index);
                        informacaoShapePonto.PropertyChanged -=
                            InformacaoShapePonto_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapePonto.Pontos.CollectionChanged +=
                            InformacaoShapePonto_CollectionChanged(index);
                        informacaoShapePonto.PropertyChanged += InformacaoShapePonto_PropertyChanged(index);

                        //add the Layer thing
                        CriarInformacaoShapePonto(informacaoShapePonto);
                        // index must grow only after the item is built, so that the next item's
                        // handlers capture the following position.
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The layer to clear is chosen from OldStartingIndex alone; for example,
                    // removing the item at position 5 clears layer 5.
                    ClearSpecificLayerPontos(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ClearPontosPrimitives(false);
                    break;
                // Replace hands NewStartingIndex to the positioned overload of
                // CriarInformacaoShapePonto for each new item, so the new data is built at the
                // replaced position; no handlers are changed in this case.
                case NotifyCollectionChangedAction.Replace:
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        CriarInformacaoShapePonto(informacaoShapePonto, e.NewStartingIndex);
                    }
                    break;
            }
        }

        #endregion

        #region InformacaoShapeLinha
        /// <summary>
        /// Line shape items follow the point pattern: each layer is keyed by position, with index
        /// growing per added item, but MapaComponent's current-index counter is not touched.
        /// </summary>
        private void ColecaoInformacaoShapeLinha_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {
                        informacaoShapeLinha.Linhas.CollectionChanged -=
                            InformacaoShapeLinha_CollectionChanged(index);
                        informacaoShapeLinha.PropertyChanged -=
                            InformacaoShapeLinha_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapeLinha.Linhas.CollectionChanged +=
                            InformacaoShapeLinha_CollectionChanged(index);
                        informacaoShapeLinha.PropertyChanged += InformacaoShapeLinha_PropertyChanged(index);
                        //add the Layer thing
                        CriarInformacaoShapeLinha(informacaoShapeLinha);
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The polyline layer at OldStartingIndex is cleared; other positions are left
                    // as they are.
                    ClearSpecificLayerPolyline(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears the whole polyline primitive group with the flag false.
                    ClearPolyLinePrimitives(false);
                    break;
                // Replacing rebuilds each new line item at NewStartingIndex through the positioned
                // overload of CriarInformacaoShapeLinha, without rewiring handlers.
                case NotifyCollectionChangedAction.Replace:
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {

                        CriarInformacaoShapeLinha(informacaoShapeLinha, e.NewStartingIndex);
                    }
                    break;
            }
        }
        #endregion
        #region InformacaoShapePoligono
        /// <summary>
        /// Polygon shape items follow the same position-keyed pattern, watching each item's
        /// Poligonos collection.
        /// </summary>
        private void ColecaoInformacaoShapePoligono_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    // As for points and lines, with NewStartingIndex 0 and three items the
                    // handlers are keyed 0, 1 and 2.
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        informacaoShapePoligono.Poligonos.CollectionChanged -=
                            InformacaoShapePoligono_CollectionChanged(index);
                        informacaoShapePoligono.PropertyChanged -=
                            InformacaoShapePoligono_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapePoligono.Poligonos.CollectionChanged +=
                            InformacaoShapePoligono_CollectionChanged(index);
                        informacaoShapePoligono.PropertyChanged +=
                            InformacaoShapePoligono_PropertyChanged(index);

                        //add the Layer thing
                        CriarInformacaoShapePoligono(informacaoShapePoligono);
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only the polygon layer at OldStartingIndex is cleared.
                    ClearSpecificLayerPolygon(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ClearPolygonoPrimitives(false);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replace rebuilds each new polygon item at NewStartingIndex with the
                    // positioned overload of CriarInformacaoShapePoligono.
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        CriarInformacaoShapePoligono(informacaoShapePoligono, e.NewStartingIndex);
                    }
                    break;
            }
        }
        #endregion

        #region InformacaoShapePontoMutable
        /// <summary>
        /// Mutable point items use their own layer set and their own handlers; unlike the plain
        /// ones, their inner handlers also act on Remove, Reset and Replace inside each item's
        /// Pontos.
        /// </summary>
        private void
            ColecaoInformacaoShapePontoMutable_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    // Each new item gets handlers keyed by its position, starting at
                    // NewStartingIndex and growing by one, before CriarInformacaoPontoMutable
                    // builds its layer.
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        informacaoShapePonto.Pontos.CollectionChanged -=
                            InformacaoShapePontoMutable_CollectionChanged(index);
                        informacaoShapePonto.PropertyChanged -=
                            InformacaoShapePontoMutable_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapePonto.Pontos.CollectionChanged +=
                            InformacaoShapePontoMutable_CollectionChanged(index);
                        informacaoShapePonto.PropertyChanged +=
                            InformacaoShapePontoMutable_PropertyChanged(index);

                        //add the Layer thing
                        CriarInformacaoPontoMutable(informacaoShapePonto);
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The mutable point layer at OldStartingIndex is cleared.
                    ClearSpecificLayerPontosMutable(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    //remove all Informacao Shape Ponto Mutable shapes
                    ClearPontosPrimitivesMutable(true);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replace rewires each new item under the key NewStartingIndex; because that
                    // key always returns the same cached collection handler, the -= removes a copy
                    // already on this item and the += leaves exactly one.
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        informacaoShapePonto.Pontos.CollectionChanged -=
                            InformacaoShapePontoMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapePonto.PropertyChanged -=
                            InformacaoShapePontoMutable_PropertyChanged(e.NewStartingIndex);

                        //subscribe to events
                        informacaoShapePonto.Pontos.CollectionChanged +=
                            InformacaoShapePontoMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapePonto.PropertyChanged +=
                            InformacaoShapePontoMutable_PropertyChanged(e.NewStartingIndex);
                        //add the Layer thing
                        CriarInformacaoPontoMutable(informacaoShapePonto, e.NewStartingIndex);
                    }
                    break;
            }
        }
        #endregion

        #region InformacaoShapeLinhaMutable
        /// <summary>
        /// Mutable line items follow the mutable point pattern, watching each item's Linhas and
        /// using the mutable polyline layers.
        /// </summary>
        private void
            ColecaoInformacaoShapeLinhaMutable_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {
                        informacaoShapeLinha.Linhas.CollectionChanged -=
                            InformacaoShapeLinhaMutable_CollectionChanged(index);
                        informacaoShapeLinha.PropertyChanged -=
                            InformacaoShapeLinhaMutable_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapeLinha.Linhas.CollectionChanged +=
                            InformacaoShapeLinhaMutable_CollectionChanged(index);
                        informacaoShapeLinha.PropertyChanged +=
                            InformacaoShapeLinhaMutable_PropertyChanged(index);

                        //add the Layer thing
                        CriarInformacaoLinhaMutable(informacaoShapeLinha);
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The mutable polyline layer at OldStartingIndex is cleared.
                    ClearSpecificLayerPolylineMutable(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    //remove all InformacaoShapeLinhaMutable_ shapes
                    ClearPolyLinePrimitivesMutable(true);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // As for mutable points, each replacing item is rewired under NewStartingIndex
                    // and then rebuilt at that position.
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {
                        informacaoShapeLinha.Linhas.CollectionChanged -=
                            InformacaoShapeLinhaMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapeLinha.PropertyChanged -=
                            InformacaoShapeLinhaMutable_PropertyChanged(e.NewStartingIndex);

                        //subscribe to events
                        informacaoShapeLinha.Linhas.CollectionChanged +=
                            InformacaoShapeLinhaMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapeLinha.PropertyChanged +=
                            InformacaoShapeLinhaMutable_PropertyChanged(e.NewStartingIndex);
                        //add the Layer thing
                        CriarInformacaoLinhaMutable(informacaoShapeLinha, e.NewStartingIndex);
                    }

                    break;
            }
        }
        #endregion

        #region InformacaoPoligonoMutable

        /// <summary>
        /// Mutable polygon items follow the same pattern, watching each item's Poligonos and using
        /// the mutable polygon layers.
        /// </summary>
        private void ColecaoInformacaoShapePoligonoMutable_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //to prevent double subscribing
                    var index = e.NewStartingIndex;
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        informacaoShapePoligono.Poligonos.CollectionChanged -= InformacaoShapePoligonoMutable_CollectionChanged(index);
                        informacaoShapePoligono.PropertyChanged -= InformacaoShapePoligonoMutable_PropertyChanged(index);

                        //subscribe to events
                        informacaoShapePoligono.Poligonos.CollectionChanged +=
                            InformacaoShapePoligonoMutable_CollectionChanged(index);
                        informacaoShapePoligono.PropertyChanged += InformacaoShapePoligonoMutable_PropertyChanged(index);
                        //add the Layer thing
                        CriarInformacaoPoligonoMutable(informacaoShapePoligono);
                        index++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The mutable polygon layer at OldStartingIndex is cleared.
                    ClearSpecificLayerPolygonMutable(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    //remove all InformacaoShapePoligonoMutable_ shapes
                    ClearPolygonoPrimitivesMutable(true);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Each replacing polygon item is rewired under NewStartingIndex and then
                    // rebuilt there with the positioned overload of
                    // CriarInformacaoPoligonoMutable.
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        informacaoShapePoligono.Poligonos.CollectionChanged -=
                            InformacaoShapePoligonoMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapePoligono.PropertyChanged -=
                            InformacaoShapePoligonoMutable_PropertyChanged(e.NewStartingIndex);

                        //subscribe to events
                        informacaoShapePoligono.Poligonos.CollectionChanged +=
                            InformacaoShapePoligonoMutable_CollectionChanged(e.NewStartingIndex);
                        informacaoShapePoligono.PropertyChanged +=
                            InformacaoShapePoligonoMutable_PropertyChanged(e.NewStartingIndex);
                        //add the Layer thing
                        CriarInformacaoPoligonoMutable(informacaoShapePoligono, e.NewStartingIndex);
                    }

                    break;
            }
        }

        #endregion

        #region Stuff with indexes
        /// <summary>
        /// Cache of made handlers keyed by a handler name and a key, here a boxed layer index;
        /// tuple equality calls Equals on the boxed int, so key 3 always finds the entry made for
        /// 3.
        /// </summary>
        readonly Dictionary<(string, object), Delegate> handlersPorChave = new Dictionary<(string, object), Delegate>();

        /// <summary>
        /// The handler <paramref name="nome"/> of <paramref name="chave"/>, made only once, so that -= takes off the handler that += put on.
        /// </summary>
        private T HandlerPorChave<T>(string nome, object chave, Func<T> criar) where T : Delegate
        {
            // The first request for a name and key runs criar and stores the result, and later
            // requests return the stored delegate; without this each call would make a new
            // closure, and since delegates over different closures are unequal, -= would find
            // nothing to remove and handlers would pile up.
            if (!handlersPorChave.TryGetValue((nome, chave), out var handler))
                handlersPorChave[(nome, chave)] = handler = criar();
            // The cast throws InvalidCastException if the same name and key were first stored with
            // another delegate type.
            return (T)handler;
        }

        /// <summary>
        /// Returns the cached Pontos handler for the point layer at index; the lambda captures
        /// index so the inner method knows which layer to update.
        /// </summary>
        private NotifyCollectionChangedEventHandler InformacaoShapePonto_CollectionChanged(int index)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(InformacaoShapePonto_CollectionChanged), index, () => (sender, args) => InformacaoShapePontoCollectionChanged(sender, args, index));
        }

        /// <summary>
        /// Reacts to changes in one point item's Pontos collection. When the outer point collection
        /// is null, all point primitives are cleared instead of updating one layer.
        /// </summary>
        private void InformacaoShapePontoCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, int index)
        {
            if (ColecaoDeInformacaoShapePonto == null)
                ClearPontosPrimitives(false);
            else
            {
                // Only Add is handled; Remove, Replace, Move and Reset inside an item leave its
                // layer unchanged.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        var position2DCollection = new Collection<Position2D>();

                        // Each added ShapePonto gives its Ponto, and the batch goes to the layer
                        // in one call; for example, adding two points to the item at position 1
                        // calls AddToLayerKdTreePontos with 1 and those two positions.
                        foreach (ShapePonto shapePonto in e.NewItems)
                            position2DCollection.Add(shapePonto.Ponto);

                        MapaComponent.AddToLayerKdTreePontos(index, position2DCollection);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the cached Linhas handler for the polyline layer at index, made once per index.
        /// </summary>
        private NotifyCollectionChangedEventHandler InformacaoShapeLinha_CollectionChanged(int index)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(InformacaoShapeLinha_CollectionChanged), index, () => (sender, args) => InformacaoShapeLinhaCollectionChanged(sender, args, index));
        }

        /// <summary>
        /// Reacts to one line item's Linhas; with a null outer line collection all polyline
        /// primitives are cleared, and otherwise only added lines are handled.
        /// </summary>
        private void InformacaoShapeLinhaCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, int index)
        {
            if (ColecaoDeInformacaoShapeLinha == null)
                ClearPolyLinePrimitives(false);
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        var polylineCollection = new Collection<GeoPolyLine2D>();

                        // Each added ShapeLinha gives its Linha, and the batch is passed with the
                        // layer index to AddToLayerKdTreePolyline.
                        foreach (ShapeLinha linha in e.NewItems)
                            polylineCollection.Add(linha.Linha);

                        MapaComponent.AddToLayerKdTreePolyline(index, polylineCollection);

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the cached Poligonos handler for the polygon layer at index, made once per
        /// index.
        /// </summary>
        private NotifyCollectionChangedEventHandler InformacaoShapePoligono_CollectionChanged(int index)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(InformacaoShapePoligono_CollectionChanged), index, () => (sender, args) => InformacaoShapePoligonoCollectionChanged(sender, args, index));
        }

        /// <summary>
        /// Reacts to one polygon item's Poligonos; with a null outer polygon collection all polygon
        /// primitives are cleared, and otherwise only Add is handled.
        /// </summary>
        private void InformacaoShapePoligonoCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, int index)
        {
            if (ColecaoDeInformacaoShapePoligono == null)
                ClearPolygonoPrimitives(false);
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        var polygonCollection = new Collection<GeoPolygon2D>();

                        // Each added ShapePoligono gives its Poligono, and the batch goes to
                        // AddToLayerKdTreePolygonos for the layer at index.
                        foreach (ShapePoligono shapePoligono in e.NewItems)
                            polygonCollection.Add(shapePoligono.Poligono);

                        MapaComponent.AddToLayerKdTreePolygonos(index, polygonCollection);
                        break;
                }
            }
        }
        #endregion

        #region InformacaoShapePontoMutable_
        /// <summary>
        /// Returns the cached Pontos handler for the mutable point layer at index, kept apart from
        /// the plain point handler by its own name in the cache key.
        /// </summary>
        private NotifyCollectionChangedEventHandler InformacaoShapePontoMutable_CollectionChanged(int index)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(InformacaoShapePontoMutable_CollectionChanged), index, () => (sender, args) => InformacaoShapePontoMutableCollectionChanged(sender, args, index));
        }

        private void InformacaoShapePontoMutableCollectionChanged(object sender, NotifyCollectionChangedEventArgs e,
            int index)
        {
            // With a null outer mutable point collection, all mutable point primitives are cleared
            // with the flag true, the same call the outer Reset makes.
            if (ColecaoDeInformacaoShapePontoMutable == null)
                ClearPontosPrimitivesMutable(true);
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        //add the shape point
                        var position2DCollection = new Collection<Position2D>();

                        // Added points are collected in order and appended to the mutable point
                        // layer at index in one call.
                        foreach (ShapePonto shapePonto in e.NewItems)
                            position2DCollection.Add(shapePonto.Ponto);

                        MapaComponent.AddToLayerPontosMutable(index, position2DCollection);
                        break;
                    // Remove and Reset both call ClearSpecificLayerPontosMutablePontos with the
                    // item's layer index, so points are cleared by layer and not by the removed
                    // positions.
                    case NotifyCollectionChangedAction.Remove:
                        //remove the points
                        ClearSpecificLayerPontosMutablePontos(index);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        //remove all points
                        ClearSpecificLayerPontosMutablePontos(index);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Items are replaced one by one: item i of NewItems goes to position
                        // NewStartingIndex + i, so with NewStartingIndex 4 and two items,
                        // positions 4 and 5 of the layer at index are replaced.
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            var shapePonto = (ShapePonto)e.NewItems[i];

                            MapaComponent.ReplaceToLayerPontosMutable(index, e.NewStartingIndex + i, shapePonto.Ponto);
                        }
                        break;
                }
            }
        }
        #endregion

        #region InformacaoShapeLinhaMutable_
        /// <summary>
        /// Returns the cached Linhas handler for the mutable polyline layer at index.
        /// </summary>
        private NotifyCollectionChangedEventHandler InformacaoShapeLinhaMutable_CollectionChanged(int index)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(InformacaoShapeLinhaMutable_CollectionChanged), index, () => (sender, args) => InformacaoShapeLinhaMutableCollectionChanged(sender, args, index));
        }

        private void InformacaoShapeLinhaMutableCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, int index)
        {
            // With a null outer mutable line collection, all mutable polyline primitives are
            // cleared with the flag true.
            if (ColecaoDeInformacaoShapeLinhaMutable == null)
                ClearPolyLinePrimitivesMutable(true);
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        var polylineCollection = new Collection<GeoPolyLine2D>();

                        // Added lines are gathered in order and appended to the mutable polyline
                        // layer at index in one call.
                        foreach (ShapeLinha shapeLinha in e.NewItems)
                            polylineCollection.Add(shapeLinha.Linha);

                        MapaComponent.AddToLayerPolylineMutable(index, polylineCollection);

                        break;
                    // Remove and Reset both clear the lines of the layer at index, whichever lines
                    // were removed.
                    case NotifyCollectionChangedAction.Remove:
                        //remove the lines
                        ClearSpecificLayerPolylineMutablePolyline(index);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        //remove all lines
                        ClearSpecificLayerPolylineMutablePolyline(index);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Each new line replaces the one at NewStartingIndex + i in the layer at
                        // index; for example, NewStartingIndex 0 with one item replaces position
                        // 0.
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            var shapeLinha = (ShapeLinha)e.NewItems[i];

                            MapaComponent.ReplaceToLayerPolylineMutable(index, e.NewStartingIndex + i, shapeLinha.Linha);
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
