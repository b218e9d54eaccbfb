/*
 * Keeps the map's drawn layers in step with observable collections of alarm records and of point,
 * intermittent and continuous telemetry. There are two tiers of handlers. The outer handlers watch
 * collections of groups. They attach or detach the inner handlers on each group's Alarmes or
 * Telemetrias list, and they build or clear that group's layer. The inner handlers watch the
 * individual records. They either append the new records to a layer that already exists or wipe
 * the whole layer kind. The handlers share state through the map component's layer lists in
 * LayerPrimitiveKdTree and its Identidade-to-layer-index dictionaries, so a group's layer index
 * must be recorded before that group is removed.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;

// Alerts
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;

// Telemetry Continuas
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;

// Telemetry Intermitente
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;

// Telemetry Pontual
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;

using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Presentation.View.Components.Relatorio;

// Telemetria Intermitente Resumida
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;

// Telemetria Pontual Resumida
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        /// <summary>
        /// Turns one polygon-information object into a mutable polygon layer on MapaComponent: one
        /// shape and one five-value sensor record per entry, with the selected column passed as an
        /// index. existingIndex defaults to -1 and is passed through unchanged, along with the
        /// Visivel flag.
        /// </summary>
        void CriarInformacaoPoligonoMutable(InformacaoShapePoligono informacaoShapePoligono, int existingIndex = -1)
        {

            // Deferred LINQ query; it is not evaluated until ToArray below, and it runs in the
            // same entry order as the sensors query, so shape i and sensor record i come from the
            // same entry.
            var polygonos = informacaoShapePoligono.Poligonos
                .Select(x => x.Poligono);

            // Each entry's Coluna1 to Coluna5 are packed into a float array in that order, so
            // array index 0 holds Coluna1 and index 4 holds Coluna5.
            var sensors = informacaoShapePoligono.Poligonos
                .Select(x => new Sensors(new float[] { x.Coluna1, x.Coluna2, x.Coluna3, x.Coluna4, x.Coluna5 }));

            // Maps the selected column to a zero-based position in the sensor array. Coluna1 and
            // any unlisted value fall to 0. For example, Coluna3 gives 2, which reads x.Coluna3
            // from the array built above.
            int coluna = informacaoShapePoligono.Coluna switch
            {
                ColunaSelecionada.Coluna2 => 1,
                ColunaSelecionada.Coluna3 => 2,
                ColunaSelecionada.Coluna4 => 3,
                ColunaSelecionada.Coluna5 => 4,
                _ => 0,
            };

            // Both sequences are materialised here, so the two collections have equal length and
            // matching order. The false argument is passed as a fixed value.
            MapaComponent.CriarLayerPolygonosMutable(
                new Collection<GeoPolygon2D>(polygonos.ToArray()),
                new Collection<Sensors>(sensors.ToArray()),
                informacaoShapePoligono.Legenda,
                coluna,
                false,
                existingIndex,
                informacaoShapePoligono.Visivel
            );
        }

        /// <summary>
        /// These three wrappers only forward to MapaComponent. invalidateDraw is passed unchanged
        /// to decide whether a redraw is requested.
        /// </summary>
        void ClearPontosPrimitivesMutable(bool invalidateDraw)
        {
            MapaComponent.ClearPontosPrimitivesMutable(invalidateDraw);
        }

        void ClearPolyLinePrimitivesMutable(bool invalidateDraw)
        {
            MapaComponent.ClearPolyLinePrimitivesMutable(invalidateDraw);
        }

        void ClearPolygonoPrimitivesMutable(bool invalidateDraw)
        {
            MapaComponent.ClearPolygonoPrimitivesMutable(invalidateDraw);
        }

        /// <summary>
        /// Outer handler for the collection of alarm groups that are drawn as flag images. Add
        /// wires up each new group and draws its current alarms. Remove only detaches handlers.
        /// Reset clears every image. Replace and Move are ignored.
        /// </summary>
        void Bandeiras_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    
                    // The foreach casts each new item to ColecaoApontamentoAlarmeResumido, so any
                    // other type in NewItems throws InvalidCastException.
                    foreach (ColecaoApontamentoAlarmeResumido item in e.NewItems)
                    {
                        // Detaching before attaching keeps the subscription single. If the same
                        // group is added twice, each handler still fires only once, because
                        // removing a handler that was never attached does nothing.
                        item.Alarmes.CollectionChanged -= BandeirasAlarmes_CollectionChanged;
                        item.PropertyChanged -= Bandeiras_PropertyChanged;

                        item.Alarmes.CollectionChanged += BandeirasAlarmes_CollectionChanged;
                        item.PropertyChanged += Bandeiras_PropertyChanged;

                        // Alarms the group already holds are drawn now. Later additions arrive
                        // through BandeirasAlarmes_CollectionChanged.
                        foreach (var itemAlarme in item.Alarmes)
                            AddBandeira(itemAlarme);
                    }

                    break;
                // Only the handlers are removed here. Flags already drawn for the group's alarms
                // stay on the map until a Reset calls ClearAllImages.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (ColecaoApontamentoAlarmeResumido item in e.OldItems)
                    {
                        item.Alarmes.CollectionChanged -= BandeirasAlarmes_CollectionChanged;
                        item.PropertyChanged -= Bandeiras_PropertyChanged;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearAllImages();
                    break;
            }
        }

        /// <summary>
        /// Outer handler for groups of point telemetry, which are drawn as point-array layers. Add
        /// wires each group and builds its layer. Remove detaches the group and clears only its own
        /// layer. Reset clears all point-array primitives.
        /// </summary>
        void ColecaoTelemetriaPontualResumida_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                    foreach (ColecaoTelemetriaPontualResumida item in e.NewItems)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaPontualResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaPontualResumida_PropertyChanged;

                        item.Telemetrias.CollectionChanged += TelemetriaPontualResumida_CollectionChanged;
                        item.PropertyChanged += TelemetriaPontualResumida_PropertyChanged;

                        // The group's layer is built after its handlers are attached, so records
                        // added to Telemetrias during or after the build still reach
                        // TelemetriaPontualResumida_CollectionChanged.
                        CriarTelemetriaPontualResumida(item);
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:

                    // The groups being removed are taken as OldItems minus NewItems. A Remove
                    // event normally carries NewItems as null, so the difference is usually every
                    // old item. Except also drops duplicates, so a group listed twice is cleared
                    // once.
                    var removeNewItems =
                        new Collection<ColecaoTelemetriaPontualResumida>();

                    // The null checks allow either list to be absent without throwing.
                    if (e.NewItems != null)
                        foreach (ColecaoTelemetriaPontualResumida item in e.NewItems)
                            removeNewItems.Add(item);

                    var removeOldItems =
                        new Collection<ColecaoTelemetriaPontualResumida>();

                    if (e.OldItems != null)
                        foreach (ColecaoTelemetriaPontualResumida item in e.OldItems)
                            removeOldItems.Add(item);

                    var diff = removeOldItems.Except(removeNewItems);

                    foreach (var item in diff)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaPontualResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaPontualResumida_PropertyChanged;
                        // The layer index is looked up by the group's Identidade. The dictionary
                        // indexer throws KeyNotFoundException if that group was never given a
                        // point-array layer.
                        ClearSpecificLayerPontosArray(
                            MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary[item.Identidade]);
                    }

                    break;
                // Reset clears the whole point-array layer kind at once, with a redraw, instead of
                // clearing per group.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearPontosArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the point handler, but for intermittent groups drawn as polyline-array
        /// layers. Remove clears the group's layer through
        /// TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary, and Reset clears all
        /// polyline arrays.
        /// </summary>
        void ColecaoTelemetriaIntermitenteResumida_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                    foreach (ColecaoTelemetriaIntermitenteResumida item in e.NewItems)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaIntermitenteResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaIntermitenteResumida_PropertyChanged;

                        item.Telemetrias.CollectionChanged += TelemetriaIntermitenteResumida_CollectionChanged;
                        item.PropertyChanged += TelemetriaIntermitenteResumida_PropertyChanged;

                        CriarTelemetriaIntermitenteResumida(item);
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:


                    // For example, with OldItems holding groups A and B and NewItems null, the
                    // difference is A and B, so both are detached and both layers are cleared.
                    var removeNewItems =
                        new Collection<ColecaoTelemetriaIntermitenteResumida>();

                    if (e.NewItems != null)
                        foreach (ColecaoTelemetriaIntermitenteResumida item in e.NewItems)
                            removeNewItems.Add(item);

                    var removeOldItems =
                        new Collection<ColecaoTelemetriaIntermitenteResumida>();

                    if (e.OldItems != null)
                        foreach (ColecaoTelemetriaIntermitenteResumida item in e.OldItems)
                            removeOldItems.Add(item);

                    var diff = removeOldItems.Except(removeNewItems);

                    foreach (var item in diff)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaIntermitenteResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaIntermitenteResumida_PropertyChanged;
                        // This throws if the group's Identidade has no polyline-array index
                        // recorded.
                        ClearSpecificLayerPolylineArray(
                            MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary[item.Identidade]);
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearPolylinesArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Same pattern for continuous groups, which are drawn as summarised polygon layers. Remove
        /// clears each group's layer by its Identidade index. Reset clears every polygon-array
        /// primitive.
        /// </summary>
        void ColecaoTelemetriaContinuaResumida_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                    foreach (ColecaoTelemetriaContinuaResumida item in e.NewItems)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaContinuaResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaContinuaResumida_PropertyChanged;

                        item.Telemetrias.CollectionChanged += TelemetriaContinuaResumida_CollectionChanged;
                        item.PropertyChanged += TelemetriaContinuaResumida_PropertyChanged;

                        CriarTelemetriaContinuaResumida(item);
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:

                    var removeNewItems =
                        new Collection<ColecaoTelemetriaContinuaResumida>();

                    if (e.NewItems != null)
                        foreach (ColecaoTelemetriaContinuaResumida item in e.NewItems)
                            removeNewItems.Add(item);

                    var removeOldItems =
                        new Collection<ColecaoTelemetriaContinuaResumida>();

                    if (e.OldItems != null)
                        foreach (ColecaoTelemetriaContinuaResumida item in e.OldItems)
                            removeOldItems.Add(item);

                    var diff = removeOldItems.Except(removeNewItems);

                    foreach (var item in diff)
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriaContinuaResumida_CollectionChanged;
                        item.PropertyChanged -= TelemetriaContinuaResumida_PropertyChanged;
                        // The index comes from
                        // TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary, and the
                        // indexer throws if the key is missing.
                        ClearSpecificLayerPolygonResumido(
                            MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary[item.Identidade]);
                    }

                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearPolygonArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Inner handler for full alarm records drawn as points. If the outer collection is null,
        /// the point layer is wiped. Otherwise, Add appends records, Remove and Reset wipe the
        /// whole point layer, and Replace and Move do nothing.
        /// </summary>
        void ApontamentoAlarme_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoApontamentoAlarme == null)
            {
                MapaComponentMaquina.ClearPontosPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        // On an Add event NewItems is normally non-null, so Count is read
                        // directly. An empty list skips drawing.
                        if (e.NewItems.Count > 0)
                        {
                            // Only the first item's exact runtime type is checked. A subclass of
                            // ApontamentoAlarme fails this test and nothing is drawn, and a mixed
                            // list passes or fails on its first element alone.
                            if (e.NewItems[0].GetType() == typeof(ApontamentoAlarme))
                            {
                                // Records are appended only when the point layer already has
                                // entries. If it is empty, the Add is ignored, so the layer must
                                // be built elsewhere first.
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToApontamentoAlarme(e.NewItems.Cast<ApontamentoAlarme>());
                            }
                        }

                        break;
                    // Removing a single record clears every point primitive on the map, not only
                    // the one removed.
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Same flow as the alarm handler, for point telemetry records. These share the same point
        /// layer, so a Remove or Reset here also clears points drawn for alarms.
        /// </summary>
        void TelemetriasPontoal_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoTelemetriaPontual == null)
            {
                MapaComponentMaquina.ClearPontosPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(TelemetriaPontual))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaPontoal(e.NewItems.Cast<TelemetriaPontual>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Intermittent telemetry records go to the polyline layer. Records are appended only when
        /// LayerPolyLine already holds entries, and Remove or Reset clears every polyline.
        /// </summary>
        void TelemetriasIntermitente_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            if (ColecaoDeColecaoTelemetriaIntermitente == null)
            {
                MapaComponentMaquina.ClearPolyLinePrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(TelemetriaIntermitente))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPolyLine.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaIntermitente(e.NewItems.Cast<TelemetriaIntermitente>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPolyLinePrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPolyLinePrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Continuous records per section go to the polygon layer through
        /// AddToTelemetriaContinuaPorSecao. The null check uses the same continuous collection that
        /// the next handler checks.
        /// </summary>
        void TelemetriasContinuasSecao_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoTelemetriaContinua == null)
            {
                MapaComponentMaquina.ClearPolygonoPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(TelemetriaContinuaGeometria))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPolygono.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaContinuaPorSecao(e.NewItems.Cast<TelemetriaContinuaGeometria>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPolygonoPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPolygonoPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Differs from the section handler only in calling AddToTelemetriaContinua. Both clear the
        /// same polygon layer on Remove and Reset, so either one can wipe shapes the other drew.
        /// </summary>
        void TelemetriasContinuas_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoTelemetriaContinua == null)
            {
                MapaComponentMaquina.ClearPolygonoPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(TelemetriaContinuaGeometria))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPolygono.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaContinua(e.NewItems.Cast<TelemetriaContinuaGeometria>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPolygonoPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPolygonoPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Summarised alarm records are drawn on the shared point layer. Replace and Move are
        /// listed but do nothing, the same as the handlers that omit them.
        /// </summary>
        void ApontamentoAlarmeResumido_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoApontamentoAlarmeResumido == null)
            {
                MapaComponentMaquina.ClearPontosPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(ApontamentoAlarmeResumido))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToApontamentoAlarmeResumido(e.NewItems.Cast<ApontamentoAlarmeResumido>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPontosPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Inner handler for one group's Alarmes list, drawn as flag images. If Bandeiras is null,
        /// all images are cleared whatever the action. Add draws each new alarm, Reset clears every
        /// image, and Remove, Replace and Move leave the images as they are.
        /// </summary>
        void BandeirasAlarmes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A null Bandeiras clears images for all groups, not only for the group that raised
            // the event.
            if (Bandeiras == null)
                ClearAllImages();
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        // Every new item is cast to ApontamentoAlarmeResumido, so an item of
                        // another type throws instead of being skipped.
                        foreach (ApontamentoAlarmeResumido item in e.NewItems)
                            AddBandeira(item);

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        ClearAllImages();
                        break;
                }
            }
        }

        /// <summary>
        /// Inner handler for a point group's Telemetrias list. It appends to the point-array layer
        /// only when LayerPontosArray is non-empty. Remove or Reset clears every point-array
        /// primitive, not only the sender group's layer.
        /// </summary>
        void TelemetriaPontualResumida_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoTelemetriaPontualResumida == null)
            {
                MapaComponentMaquina.ClearPontosArrayPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            // This is an exact type match on the first new item, the same as in
                            // the other inner handlers.
                            if (e.NewItems[0].GetType() == typeof(TelemetriaPontualResumida))
                            {
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPontosArray.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaPontualResumida(e.NewItems.Cast<TelemetriaPontualResumida>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPontosArrayPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPontosArrayPrimitives(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Inner handler for an intermittent group's Telemetrias list. It appends to the
        /// polyline-array layer only when one already exists. Any Remove or Reset clears all
        /// polyline arrays.
        /// </summary>
        void TelemetriaIntermitenteResumida_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeColecaoTelemetriaIntermitenteResumida == null)
            {
                MapaComponentMaquina.ClearPolylinesArrayPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:

                        if (e.NewItems.Count > 0)
                        {
                            if (e.NewItems[0].GetType() == typeof(TelemetriaIntermitenteResumida))
                            {
                                // Note that the add call here is
                                // AddTelemetriaIntermitenteResumida, without the AddTo prefix used
                                // by the other handlers.
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPolylineArray.Count > 0)
                                    MapaComponentMaquina.AddTelemetriaIntermitenteResumida(e.NewItems.Cast<TelemetriaIntermitenteResumida>());
                            }
                        }

                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPolylinesArrayPrimitives(true);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPolylinesArrayPrimitives(true);
                        break;
                }
            }
        }
    }
}
