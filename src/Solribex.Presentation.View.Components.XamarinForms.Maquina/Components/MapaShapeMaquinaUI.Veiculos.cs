/*
 * Keeps a machine map in step with observable vehicle, implement and telemetry collections by
 * turning collection and property notifications into calls on MapaComponentMaquina. The property
 * handlers map a changed Visivel, Legenda or IdentidadeSensor onto the drawn layer: they look up
 * the layer index by the collection's Identidade, then toggle visibility, relabel or re-key the
 * sensor. The Criar methods draw a telemetry or alarm collection. A collection seen for the first
 * time gets the next value of a per-layer-kind counter, recorded in an index dictionary that later
 * visibility changes read. Vehicles and implements follow the same pattern: add to the map, bump a
 * counter, record the index by identity. Section changes on each implement are forwarded through a
 * per-implement handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Solribex.Presentation.View.Components.MapaShape;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloVeiculo.Alarmes;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        #region Vehicles
        #region Telemetrias
        /// <summary>
        /// Keeps the summarized continuous-telemetry polygons in step with their source collection.
        /// Only appends are incremental; any removal or reset clears every polygon array primitive,
        /// and other actions are ignored.
        /// </summary>
        private void TelemetriaContinuaResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A null outer collection means there is nothing to show, so all polygon array
            // primitives are cleared whatever the event says.
            if (ColecaoDeColecaoTelemetriaContinuaResumida == null)
            {
                MapaComponentMaquina.ClearPolygonArrayPrimitives(true);
            }
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        if (e.NewItems.Count > 0)
                        {
                            // The check uses the exact runtime type of the first new item only, so
                            // a subclass is skipped and the remaining items are assumed to share
                            // that type.
                            if (e.NewItems[0].GetType() == typeof(TelemetriaContinuaResumidaGeometria))
                            {
                                // Items are appended only when the summarized polygon layer
                                // already holds entries; into an empty layer this event draws
                                // nothing.
                                if (MapaComponentMaquina.LayerPrimitiveKdTree.LayerPolygonResumido.Count > 0)
                                {
                                    // Cast is lazy, so any new item that is not a
                                    // TelemetriaContinuaResumidaGeometria throws
                                    // InvalidCastException during enumeration inside
                                    // AddTelemetriaContinuaResumida.
                                    MapaComponentMaquina.AddTelemetriaContinuaResumida(e.NewItems.Cast<TelemetriaContinuaResumidaGeometria>());
                                }
                            }
                        }
                        break;
                    // There is no per-item removal: one removed item clears every polygon array
                    // primitive.
                    case NotifyCollectionChangedAction.Remove:
                        MapaComponentMaquina.ClearPolygonArrayPrimitives(true);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        MapaComponentMaquina.ClearPolygonArrayPrimitives(true);
                        break;
                    // Move and Replace leave the map as it is.
                    default:
                        return;
                }
            }
        }
        #region ApontamentoAlarme
        /// <summary>
        /// Reacts to property changes on an alarm-point collection. Visibility uses the same
        /// point-layer index dictionary as point telemetry, so alarm and point-telemetry identities
        /// share one index space.
        /// </summary>
        private void ApontamentoAlarme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoApontamentoAlarme apontamentoAlarme = (ColecaoApontamentoAlarme)sender;
            switch (e.PropertyName)
            {
                // nameof yields the constant "Visivel" at compile time; the instance is not read,
                // so the case works like a string literal.
                case nameof(apontamentoAlarme.Visivel):
                    // An identity missing from the dictionary was never drawn through
                    // CriarApontamentoAlarme, so the visibility change is dropped without error.
                    if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.TryGetValue(apontamentoAlarme.Identidade, out int indexApontamentoAlarme))
                    {
                        ShowHideSpecificLayerPontos(indexApontamentoAlarme, apontamentoAlarme.Visivel);
                    }
                    break;
                case nameof(apontamentoAlarme.Legenda):
                    // Alarms and point telemetry share one legend setter, keyed only by
                    // Identidade.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarme(apontamentoAlarme.Identidade, apontamentoAlarme.Legenda);
                    break;
                case nameof(apontamentoAlarme.IdentidadeSensor):
                    // The whole collection goes along with the new sensor identity, so the map
                    // side can re-key the entries it drew for this collection.
                    MapaComponentMaquina.SetNewSensorIndexApontamentoAlarme(apontamentoAlarme, apontamentoAlarme.IdentidadeSensor);
                    break;
            }
        }
        #endregion
        #region TelemetriaPontual
        /// <summary>
        /// Same three cases as the alarm handler, on the same point-layer dictionary; only the
        /// sensor update calls a point-telemetry-specific method.
        /// </summary>
        private void ColecaoTelemetriaPontual_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaPontual colecaoTelemetriaPontual = (ColecaoTelemetriaPontual)sender;
            switch (e.PropertyName)
            {
                case nameof(colecaoTelemetriaPontual.Visivel):
                    if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.TryGetValue(colecaoTelemetriaPontual.Identidade, out int indexTelemetriaPontual))
                    {
                        ShowHideSpecificLayerPontos(indexTelemetriaPontual, colecaoTelemetriaPontual.Visivel);
                    }
                    break;
                case nameof(colecaoTelemetriaPontual.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarme(colecaoTelemetriaPontual.Identidade, colecaoTelemetriaPontual.Legenda);
                    break;
                case nameof(colecaoTelemetriaPontual.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaPontual(colecaoTelemetriaPontual, colecaoTelemetriaPontual.IdentidadeSensor);
                    break;
            }
        }
        #endregion
        #region TelemetriaIntermitente
        /// <summary>
        /// Intermittent telemetry is drawn as polylines, so visibility is looked up in the polyline
        /// index dictionary and applied through ShowHideSpecificLayerPolyline.
        /// </summary>
        private void TelemetriaIntermitente_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaIntermitente telemetriaIntermitente = (ColecaoTelemetriaIntermitente)sender;
            switch (e.PropertyName)
            {
                case nameof(telemetriaIntermitente.Visivel):
                    if (MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.TryGetValue(telemetriaIntermitente.Identidade, out int indexTelemetriaIntermitente))
                    {
                        ShowHideSpecificLayerPolyline(indexTelemetriaIntermitente, telemetriaIntermitente.Visivel);
                    }
                    break;
                case nameof(telemetriaIntermitente.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaIntermitente(telemetriaIntermitente.Identidade, telemetriaIntermitente.Legenda);
                    break;
                case nameof(telemetriaIntermitente.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaIntermitente(telemetriaIntermitente, telemetriaIntermitente.IdentidadeSensor);
                    break;
            }

        }
        #endregion
        #region TelemetriaContinua
        /// <summary>
        /// Continuous telemetry is drawn as polygons. Beyond visibility, legend and sensor, a
        /// change of LegendaSecao switches between per-section and whole drawing and rebuilds the
        /// layer.
        /// </summary>
        private void TelemetriaContinua_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaContinua telemetriaContinua = (ColecaoTelemetriaContinua)sender;
            switch (e.PropertyName)
            {
                case nameof(telemetriaContinua.Visivel):
                    if (MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.TryGetValue(telemetriaContinua.Identidade, out int indexTelemetriaContinua))
                    {
                        ShowHideSpecificLayerPolygono(indexTelemetriaContinua, telemetriaContinua.Visivel);
                    }
                    break;
                case nameof(telemetriaContinua.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaContinua(telemetriaContinua.Identidade, telemetriaContinua.Legenda);
                    break;
                case nameof(telemetriaContinua.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaContinua(telemetriaContinua, telemetriaContinua.IdentidadeSensor);
                    break;
                // The collection-change subscription must match the drawing mode, so the handler
                // is swapped before the layer is redrawn.
                case nameof(telemetriaContinua.LegendaSecao):
                    // Both handlers are detached first, so exactly one of them stays attached
                    // after the switch, even if the event fires twice with the same value.
                    // Removing a handler that was never attached is a no-op in C#.
                    telemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuasSecao_CollectionChanged;
                    telemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuas_CollectionChanged;
                    if (telemetriaContinua.LegendaSecao)
                        telemetriaContinua.Telemetrias.CollectionChanged += TelemetriasContinuasSecao_CollectionChanged;
                    else
                        telemetriaContinua.Telemetrias.CollectionChanged += TelemetriasContinuas_CollectionChanged;
                    // CriarTelemetriaContinua redraws in the new mode. Its index dictionary entry
                    // already exists, so no new polygon layer index is taken.
                    CriarTelemetriaContinua(telemetriaContinua);
                    break;
                // Other properties are ignored.
                default:
                    return;
            }
        }
        #endregion
        #region ApontamentoAlarmeResumido
        /// <summary>
        /// Summarized alarm points also index into TelemetriaPontualLayerPontosIndexDictionary, so
        /// they share one index space with full alarms and point telemetry. This handler has no
        /// sensor case.
        /// </summary>
        private void ApontamentoAlarmeResumido_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoApontamentoAlarmeResumido apontamentoAlarmeResumido = (ColecaoApontamentoAlarmeResumido)sender;
            switch (e.PropertyName)
            {
                case nameof(apontamentoAlarmeResumido.Visivel):
                    if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.TryGetValue(apontamentoAlarmeResumido.Identidade, out int indexApontamentoAlarmeResumido))
                    {
                        ShowHideSpecificLayerPontos(indexApontamentoAlarmeResumido, apontamentoAlarmeResumido.Visivel);
                    }
                    break;
                case nameof(apontamentoAlarmeResumido.Legenda):
                    // Legend updates for summarized alarms go through the summarized setter, which
                    // point-summarized telemetry also uses.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido(apontamentoAlarmeResumido.Identidade, apontamentoAlarmeResumido.Legenda);
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Handles the flag collection, which is drawn as images rather than as an indexed layer.
        /// Visibility therefore shows or hides all images at once.
        /// </summary>
        private void Bandeiras_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoApontamentoAlarmeResumido bandeirasResumido = (ColecaoApontamentoAlarmeResumido)sender;
            switch (e.PropertyName)
            {
                case nameof(bandeirasResumido.Visivel):
                    HideShowAllImages(bandeirasResumido.Visivel);
                    break;
                // A legend change has no visual effect for flags and is accepted without action.
                case nameof(bandeirasResumido.Legenda):
                    break;
            }
        }
        #endregion
        #region TelemetriaPontualResumida
        /// <summary>
        /// Summarized point telemetry lives in point-array layers, with its own dictionary and
        /// counter, separate from the plain point layers.
        /// </summary>
        private void TelemetriaPontualResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaPontualResumida telemetriaPontualResumida = (ColecaoTelemetriaPontualResumida)sender;
            switch (e.PropertyName)
            {
                case nameof(telemetriaPontualResumida.Visivel):
                    // Visibility is applied only when CriarTelemetriaPontualResumida has
                    // registered this identity. Otherwise the change is dropped.
                    if (MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.TryGetValue(telemetriaPontualResumida.Identidade, out int indexTelemetriaPontualResumido))
                    {
                        ShowHideSpecificLayerPontosArray(indexTelemetriaPontualResumido, telemetriaPontualResumida.Visivel);
                    }
                    break;
                case nameof(telemetriaPontualResumida.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido(telemetriaPontualResumida.Identidade, telemetriaPontualResumida.Legenda);
                    break;
                case nameof(telemetriaPontualResumida.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaPontualResumida(telemetriaPontualResumida, telemetriaPontualResumida.IdentidadeSensor);
                    break;
            }
        }
        #endregion
        #region TelemetriaIntermitenteResumida
        /// <summary>
        /// Summarized intermittent telemetry uses polyline-array layers, indexed by
        /// TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.
        /// </summary>
        private void TelemetriaIntermitenteResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaIntermitenteResumida telemetriaIntermitenteResumida = (ColecaoTelemetriaIntermitenteResumida)sender;
            switch (e.PropertyName)
            {
                case nameof(telemetriaIntermitenteResumida.Visivel):
                    if (MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.TryGetValue(telemetriaIntermitenteResumida.Identidade, out int indexTelemetriaIntermitenteResumida))
                    {
                        ShowHideSpecificLayerPolylineArray(indexTelemetriaIntermitenteResumida, telemetriaIntermitenteResumida.Visivel);
                    }
                    break;
                case nameof(telemetriaIntermitenteResumida.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaIntermitenteResumida(telemetriaIntermitenteResumida.Identidade, telemetriaIntermitenteResumida.Legenda);
                    break;
                case nameof(telemetriaIntermitenteResumida.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaIntermitenteResumida(telemetriaIntermitenteResumida, telemetriaIntermitenteResumida.IdentidadeSensor);
                    break;
            }

        }
        #endregion
        #region TelemetriaContinuaResumida
        /// <summary>
        /// Summarized continuous telemetry uses the summarized polygon layers. Unlike the full
        /// continuous handler, it has no section mode to switch.
        /// </summary>
        private void TelemetriaContinuaResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColecaoTelemetriaContinuaResumida telemetriaContinuaResumida = (ColecaoTelemetriaContinuaResumida)sender;
            switch (e.PropertyName)
            {
                case nameof(telemetriaContinuaResumida.Visivel):
                    if (MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.TryGetValue(telemetriaContinuaResumida.Identidade, out int indexTelemetriaContinuaResumido))
                    {
                        ShowHideSpecificLayerPolygonResumido(indexTelemetriaContinuaResumido, telemetriaContinuaResumida.Visivel);
                    }
                    break;
                case nameof(telemetriaContinuaResumida.Legenda):
                    MapaComponentMaquina.SetNewLegendaTelemetriaContinuaResumida(telemetriaContinuaResumida.Identidade, telemetriaContinuaResumida.Legenda);
                    break;
                case nameof(telemetriaContinuaResumida.IdentidadeSensor):
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaContinuaResumida(telemetriaContinuaResumida, telemetriaContinuaResumida.IdentidadeSensor);
                    break;
            }
        }
        #endregion
        #endregion
        #region Vehicle
        /// <summary>
        /// Mirrors the vehicle collection on the map and keeps SelectedVehicle pointing at a
        /// vehicle that is still present. Replace and Move are not handled.
        /// </summary>
        private void Veiculos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // AddVehicle throws on a null or duplicate vehicle, which stops the loop.
                    // Vehicles earlier in the same batch stay added.
                    foreach (DispositivoTrabalhando vehicle in e.NewItems)
                    {
                        AddVehicle(vehicle);
                        // The first vehicle added while nothing is selected becomes the selection;
                        // later additions keep it. AddVehicle has already indexed the vehicle, and
                        // SetSelectedVehicle throws for a selection missing from
                        // VehiclesIndexDictionary while Veiculos is non-empty.
                        if (SelectedVehicle == null)
                        {
                            SelectedVehicle = vehicle;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:

                    // For a plain Remove, NewItems is normally null, so this list stays empty and
                    // every old item is removed. Any vehicle in both lists is kept, compared with
                    // the type's default equality.
                    Collection<DispositivoTrabalhando> dispositivosNovos = new Collection<DispositivoTrabalhando>();
                    if (e.NewItems != null)
                    {
                        foreach (DispositivoTrabalhando veiculo in e.NewItems)
                        {
                            dispositivosNovos.Add(veiculo);
                        }
                    }
                    Collection<DispositivoTrabalhando> dispositivosExcluidos = new Collection<DispositivoTrabalhando>();
                    if (e.OldItems != null)
                    {
                        foreach (DispositivoTrabalhando veiculo in e.OldItems)
                        {
                            dispositivosExcluidos.Add(veiculo);
                        }
                    }
                    // Example: OldItems [A, B] and NewItems [B] remove only A from the map.
                    foreach (DispositivoTrabalhando veiculo in dispositivosExcluidos.Except(dispositivosNovos))
                    {
                        RemoveSpecificVehicle(veiculo.Identidade);
                        // Selection is compared by Identidade, not by reference, so a different
                        // instance with the same identity also clears it.
                        if (SelectedVehicle != null && SelectedVehicle.Identidade == veiculo.Identidade)
                        {
                            SelectedVehicle = null;
                        }
                    }
                    break;
                // Reset drops every vehicle from the map and clears the selection, since no
                // selected vehicle can remain.
                case NotifyCollectionChangedAction.Reset:
                    ClearAllVehicles();
                    SelectedVehicle = null;
                    break;
            }
        }
        #endregion
        #region Implement
        /// <summary>
        /// Mirrors the implement collection on the map and keeps one section-change subscription
        /// per implement. A removal rebuilds all implements from the current Implements list
        /// instead of removing one.
        /// </summary>
        private void Implements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each implement's section collection is detached, then re-attached with the
                    // handler for its identity, so repeated adds do not stack subscriptions. The
                    // removal only takes effect if OnSecoesControlador_CollectionChanged returns
                    // an equal delegate for the same identity.
                    foreach (Controlador implement in e.NewItems)
                    {
                        ((INotifyCollectionChanged)implement.Secoes).CollectionChanged -= OnSecoesControlador_CollectionChanged(implement.Identidade);
                        ((INotifyCollectionChanged)implement.Secoes).CollectionChanged += OnSecoesControlador_CollectionChanged(implement.Identidade);
                        AddImplement(implement);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removed implements stop forwarding section changes before the map is
                    // cleared.
                    foreach (Controlador implement in e.OldItems)
                        ((INotifyCollectionChanged)implement.Secoes).CollectionChanged -= OnSecoesControlador_CollectionChanged(implement.Identidade);
                    // After the clear, each remaining implement is re-added and gets a new index
                    // through AddImplement. A null Implements leaves the map with no implements.
                    ClearAllImplements();
                    if (Implements == null)
                    {
                        break;
                    }
                    foreach (Controlador implement in Implements)
                    {
                        ((INotifyCollectionChanged)implement.Secoes).CollectionChanged -= OnSecoesControlador_CollectionChanged(implement.Identidade);
                        ((INotifyCollectionChanged)implement.Secoes).CollectionChanged += OnSecoesControlador_CollectionChanged(implement.Identidade);
                        AddImplement(implement);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears the drawn implements only; section subscriptions are not
                    // touched here.
                    ClearAllImplements();
                    break;
            }
        }

        /// <summary>
        /// Hands out the section handler for one implement through HandlerPorChave, keyed by this
        /// method's name and the implement identity. The lambda captures the identity, so the
        /// shared handler knows which implement's sections changed.
        /// </summary>
        private NotifyCollectionChangedEventHandler OnSecoesControlador_CollectionChanged(IdentidadeDispositivoControlando identidadeControlador)
        {
            return HandlerPorChave<NotifyCollectionChangedEventHandler>(nameof(OnSecoesControlador_CollectionChanged), identidadeControlador, () => (sender, args) => OnSecoesControladorCollectionChanged(sender, args, identidadeControlador));
        }
        /// <summary>
        /// Copies the status of added or replaced sections onto the map, addressing each one by the
        /// implement's map index and its position in the section list.
        /// </summary>
        private void OnSecoesControladorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, IdentidadeDispositivoControlando identidadeControlador)
        {
            // Sections of an implement that was never indexed by AddImplement have nowhere to go
            // on the map.
            if (!MapaComponentMaquina.ImplementIndexDictionary.ContainsKey(identidadeControlador))
            {
                return;
            }

            if (!(sender is IEnumerable<ControladorSecao> secoes))
            {
                return;
            }

            // Remove and Reset events carry no NewItems, so they end here and never reach their
            // switch cases.
            if (e.NewItems == null)
            {
                return;
            }

            Collection<ControladorSecao> secoesAlvo = new Collection<ControladorSecao>();
            foreach (ControladorSecao secao in e.NewItems)
            {
                secoesAlvo.Add(secao);
            }
            // Each new section is mapped to every position where an equal section sits in the full
            // list. The results are flattened into one array that should pair one-to-one with
            // NewItems.
            int[] indexes = secoesAlvo.
                Select(x => secoes.IndexesOf(y => y.Equals(x))).
                Flatten().
                ToArray();

            // A section that is missing or appears more than once breaks the pairing, so nothing
            // is applied. Example: new item A in the list [A, B, A] gives indexes [0, 2], whose
            // length 2 differs from 1, so the handler returns.
            if (indexes.Length != e.NewItems.Count)
            {
                return;
            }

            switch (e.Action)
            {
                // The i-th index belongs to the i-th new item, because the Select kept NewItems
                // order and the length check ruled out extras.
                case NotifyCollectionChangedAction.Add:
                    for (int index = 0; index < indexes.Length; index++)
                    {
                        int secaoIndex = indexes[index];
                        ControladorSecao secao = (ControladorSecao)e.NewItems[index];
                        MapaComponentMaquina.SetStatusFromSectionFromSelectedVehicle(MapaComponentMaquina.ImplementIndexDictionary[identidadeControlador], secaoIndex, secao.Status);
                    }
                    break;
                // Move carries NewItems, so it reaches the switch, but positions shifting does not
                // change any status here.
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                // Replace writes the new item's status into the same section slot, indexed just as
                // for Add.
                case NotifyCollectionChangedAction.Replace:
                    for (int index = 0; index < e.NewItems.Count; index++)
                    {
                        int secaoIndex = indexes[index];
                        ControladorSecao secao = (ControladorSecao)e.NewItems[index];
                        MapaComponentMaquina.SetStatusFromSectionFromSelectedVehicle(MapaComponentMaquina.ImplementIndexDictionary[identidadeControlador], secaoIndex, secao.Status);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                // NotifyCollectionChangedAction has only the five values handled above, so this
                // branch is reached only by an out-of-range enum value.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
        #region Create
        /// <summary>
        /// Draws the alarm points, then reserves a point-layer index only on the first call for
        /// this identity. Redrawing an existing collection keeps its index.
        /// </summary>
        private void CriarApontamentoAlarme(ColecaoApontamentoAlarme apontamentoAlarme)
        {
            MapaComponentMaquina.CriarApontamentoAlarme(apontamentoAlarme);
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(apontamentoAlarme.Identidade))
            {
                return;
            }

            // The shared point counter is incremented before use, so the stored index equals the
            // new counter value. Example: a counter at 3 gives this alarm index 4. Alarms, point
            // telemetry and summarized alarms all draw from this one counter.
            MapaComponent.CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(apontamentoAlarme.Identidade, MapaComponent.CurrentLayerPontosIndex);
        }
        /// <summary>
        /// Same registration as for alarms, on the same point-layer counter and dictionary.
        /// </summary>
        private void CriarTelemetriaPontoal(ColecaoTelemetriaPontual telemetriasPontual)
        {
            MapaComponentMaquina.CriarTelemetriaPontoal(telemetriasPontual);
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(telemetriasPontual.Identidade))
            {
                return;
            }

            MapaComponent.CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(telemetriasPontual.Identidade, MapaComponent.CurrentLayerPontosIndex);
        }
        /// <summary>
        /// Intermittent telemetry takes its index from the polyline counter, separate from the
        /// point counter.
        /// </summary>
        private void CriarTelemetriaIntermitente(ColecaoTelemetriaIntermitente telemetriasIntermitente)
        {
            MapaComponentMaquina.CriarTelemetriaIntermitente(telemetriasIntermitente);
            if (MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.ContainsKey(telemetriasIntermitente.Identidade))
            {
                return;
            }

            MapaComponent.CurrentLayerPolylineIndex++;
            MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.Add(telemetriasIntermitente.Identidade, MapaComponent.CurrentLayerPolylineIndex);
        }
        private void CriarTelemetriaContinua(ColecaoTelemetriaContinua telemetriasContinuas)
        {
            // Any telemetry with more than one section forces section mode. The flag is only ever
            // set to true here, never back to false.
            if (telemetriasContinuas.Telemetrias.Any(x => x.Secoes.Count > 1))
            {
                telemetriasContinuas.LegendaSecao = true;
            }

            // Section mode draws per-section polygons; otherwise one polygon set is drawn for the
            // whole collection.
            if (telemetriasContinuas.LegendaSecao)
            {
                MapaComponentMaquina.CriarTelemetriaContinuaPorSecao(telemetriasContinuas);
            }
            else
            {
                MapaComponentMaquina.CriarTelemetriaContinua(telemetriasContinuas);
            }

            // As with the other Criar methods, only a first-time identity consumes a new polygon
            // index. Rebuilds after a LegendaSecao change reuse the stored one.
            if (MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.ContainsKey(telemetriasContinuas.Identidade))
            {
                return;
            }

            MapaComponent.CurrentLayerPolygonIndex++;
            MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.Add(telemetriasContinuas.Identidade, MapaComponent.CurrentLayerPolygonIndex);
        }
        /// <summary>
        /// Summarized alarms are registered in the plain point-layer dictionary and counter, not in
        /// a separate summarized one.
        /// </summary>
        private void CriarApontamentoAlarmeResumido(ColecaoApontamentoAlarmeResumido apontamentoAlarmeResumido)
        {
            MapaComponentMaquina.CriarApontamentoAlarmeResumido(apontamentoAlarmeResumido);
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(apontamentoAlarmeResumido.Identidade))
            {
                return;
            }

            MapaComponent.CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(apontamentoAlarmeResumido.Identidade, MapaComponent.CurrentLayerPontosIndex);
        }
        /// <summary>
        /// Only flag alarms become map images. Every other summarized alarm is ignored here.
        /// </summary>
        private void AddBandeira(ApontamentoAlarmeResumido apontamentoAlarmeResumido)
        {
            if (apontamentoAlarmeResumido.Identidade.IdentidadeAlarme != FabricaIdentidadeAlarmeVeiculo.Bandeira)
            {
                return;
            }
            // The base-class overload takes just the geometry, so the flag image carries no alarm
            // data beyond its position.
            base.AddBandeira(apontamentoAlarmeResumido.Geometria);
        }
        /// <summary>
        /// The current Visivel is passed in, so the point array is created already shown or hidden.
        /// Later changes go through TelemetriaPontualResumida_PropertyChanged.
        /// </summary>
        private void CriarTelemetriaPontualResumida(ColecaoTelemetriaPontualResumida telemetriasPontualResumida)
        {
            MapaComponentMaquina.CriarTelemetriaPontualResumida(telemetriasPontualResumida, telemetriasPontualResumida.Visivel);
            if (MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.ContainsKey(telemetriasPontualResumida.Identidade))
            {
                return;
            }

            MapaComponent.CurrentLayerPontosArrayIndex++;
            MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.Add(telemetriasPontualResumida.Identidade, MapaComponent.CurrentLayerPontosArrayIndex);
        }
        /// <summary>
        /// Like the point-array case, initial visibility is set at creation, and a new identity
        /// takes the next polyline-array index.
        /// </summary>
        private void CriarTelemetriaIntermitenteResumida(ColecaoTelemetriaIntermitenteResumida telemetriasIntermitenteResumida)
        {
            MapaComponentMaquina.CriarTelemetriaIntermitenteResumida(telemetriasIntermitenteResumida, telemetriasIntermitenteResumida.Visivel);
            if (MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.ContainsKey(telemetriasIntermitenteResumida.Identidade))
            {
                return;
            }
            MapaComponent.CurrentLayerPolylineArrayIndex++;
            MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.Add(telemetriasIntermitenteResumida.Identidade, MapaComponent.CurrentLayerPolylineArrayIndex);
        }
        /// <summary>
        /// Unlike the other summarized kinds, no visibility is passed at creation. A new identity
        /// takes the next summarized-polygon index.
        /// </summary>
        private void CriarTelemetriaContinuaResumida(ColecaoTelemetriaContinuaResumida telemetriasContinuaResumida)
        {
            MapaComponentMaquina.CriarTelemetriaContinuaResumida(telemetriasContinuaResumida);
            if (MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.ContainsKey(telemetriasContinuaResumida.Identidade))
            {
                return;
            }
            MapaComponent.CurrentLayerPolygonResumidoIndex++;
            MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.Add(telemetriasContinuaResumida.Identidade, MapaComponent.CurrentLayerPolygonResumidoIndex);
        }
        #endregion
        #region Add
        /// <summary>
        /// Draws one vehicle and records its map index by identity. Null and duplicate identities
        /// are rejected with a plain Exception.
        /// </summary>
        private void AddVehicle(DispositivoTrabalhando vehicle)
        {
            if (vehicle == null)
            {
                throw new Exception($"Dispositivo Trabalhando is null");
            }
            // Duplicates are detected by Identidade in VehiclesIndexDictionary, so a second
            // instance with an already-indexed identity is refused.
            if (MapaComponentMaquina.VehiclesIndexDictionary.ContainsKey(vehicle.Identidade))
            {
                throw new Exception($"You are trying to add the same vehicle twice");
            }

            // The map add runs before the index is recorded, so if it throws, neither the counter
            // nor the dictionary changes.
            MapaComponentMaquina.AddVehicle(vehicle);
            // Pre-increment: the stored index is the counter value after the increment.
            CurrentVehiclesIndex++;
            MapaComponentMaquina.VehiclesIndexDictionary.Add(vehicle.Identidade, CurrentVehiclesIndex);
        }
        /// <summary>
        /// Same pattern as AddVehicle, for implements, with its own counter and
        /// ImplementIndexDictionary. OnSecoesControladorCollectionChanged relies on that
        /// dictionary.
        /// </summary>
        private void AddImplement(Controlador implement)
        {
            if (implement == null)
            {
                throw new Exception($"Controlador is null");
            }
            if (MapaComponentMaquina.ImplementIndexDictionary.ContainsKey(implement.Identidade))
            {
                throw new Exception($"You are trying to add the same controlador twice");
            }

            MapaComponentMaquina.CreateVehicleImplement(implement, 1f);
            CurrentImplementIndex++;
            MapaComponentMaquina.ImplementIndexDictionary.Add(implement.Identidade, CurrentImplementIndex);
        }
        #endregion
        /// <summary>
        /// Removes the vehicle from the map by identity and lowers the vehicle counter by one.
        /// </summary>
        private void RemoveSpecificVehicle(IdentidadeDispositivo identidadeDispositivo)
        {
            MapaComponentMaquina.RemoveSpecificVehicle(identidadeDispositivo);
            CurrentVehiclesIndex--;
        }
        /// <summary>
        /// Applies SelectedVehicle to the map: a null selection unselects every vehicle, and an
        /// indexed one is selected by its map index.
        /// </summary>
        private void SetSelectedVehicle()
        {
            if (SelectedVehicle == null)
            {
                MapaComponentMaquina.UnselectAllVehicles();
                return;
            }
            // Only a vehicle registered through AddVehicle can be selected, since the map
            // addresses vehicles by index.
            if (MapaComponentMaquina.VehiclesIndexDictionary.TryGetValue(SelectedVehicle.Identidade, out int indexSelectedVehicle))
            {
                // Detaching before attaching keeps exactly one VeiculoSelecionadoPropertyChanged
                // subscription when the same vehicle is selected repeatedly.
                SelectedVehicle.PropertyChanged -= VeiculoSelecionadoPropertyChanged;
                SelectedVehicle.PropertyChanged += VeiculoSelecionadoPropertyChanged;
                MapaComponentMaquina.SelectVehicle(indexSelectedVehicle, false);
            }
            else
            {
                // An unindexed selection is an error only when vehicles exist. With Veiculos null
                // or empty, the call does nothing.
                if (Veiculos != null && Veiculos.Count > 0)
                {
                    throw new Exception($"The selected vehicle is not in the vehicle list");
                }
            }
        }
        #endregion
    }
}
