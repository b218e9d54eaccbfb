/*
 * Builds the machine map on top of the shared map component by turning each telemetry or alarm
 * collection into a layer in one of the base layer lists. One dictionary per kind of layer records
 * which layer index belongs to which applying device identity. A create method converts the
 * collection's records into geometry and sensor-value pairs, builds the layer and stores its
 * index. Later calls that append records, change the legend or change the sensor column look that
 * index up and do nothing when the identity has none, so a collection must be created before
 * records can be added to it. Vehicles, the selected vehicle's floor-line points and the
 * implements' section states are kept alongside, and each change raises a property-changed
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.MapaShape;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.Maquina.MapaShape
{
    /// <summary>
    /// Map of the machines: their vehicles and implements, and the layers of their telemetry and alarms, each
    /// coloured by its collection's legend from the value of the collection's sensor.
    /// </summary>
    public class MapaComponentMaquina : MapaComponent
    {
        /// <summary>
        /// Implements in the order they were created; an implement's place in this list is the
        /// implementIndex that SetStatusFromSectionFromSelectedVehicle expects.
        /// </summary>
        readonly List<ImplementoMapa> implementos = new List<ImplementoMapa>();
        /// <summary>
        /// Grows by one position of the selected vehicle on each UpdateSelectedVehicleFloorLines
        /// call.
        /// </summary>
        readonly List<Position2D> linhasNoPiso = new List<Position2D>();
        /// <summary>
        /// Starts at 1 and changes only through SetEscalaVehiculos, which also raises the
        /// notification for EscalaVeiculos.
        /// </summary>
        double escalaVeiculos = 1;

        /// <summary>
        /// Both factories go straight to the base component; this class adds no setup of its own.
        /// </summary>
        public MapaComponentMaquina(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory)
            : base(screenFactory, imageFactory)
        {
        }

        #region Index dictionaries

        /// <summary>Layer of points of each point telemetry, alarm and summarised alarm collection.</summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaPontualLayerPontosIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>
        /// Index of the polyline layer that holds each intermittent telemetry collection.
        /// </summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaIntermitenteLayerPolylineIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>
        /// Index of the polygon layer of each continuous telemetry collection. Both the mean form
        /// and the per-section form write here, so creating one form reuses the index of a layer
        /// built by the other.
        /// </summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaContinuaLayerPolygonIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>
        /// Index of the layer of each summarised point telemetry collection.
        /// SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido checks this dictionary first.
        /// </summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaPontualResumidaLayerPontosArrayIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>
        /// Index of the layer of each summarised intermittent telemetry collection.
        /// </summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>
        /// Index of the layer of each summarised continuous telemetry collection.
        /// </summary>
        public Dictionary<IdentidadeDispositivoAplicando, int> TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoAplicando, int>();

        /// <summary>Index of each vehicle on the map.</summary>
        public Dictionary<IdentidadeDispositivo, int> VehiclesIndexDictionary { get; } = new Dictionary<IdentidadeDispositivo, int>();

        /// <summary>Index of each implement on the map.</summary>
        public Dictionary<IdentidadeDispositivoControlando, int> ImplementIndexDictionary { get; } = new Dictionary<IdentidadeDispositivoControlando, int>();

        #endregion Index dictionaries

        #region Telemetrias e alarmes

        /// <summary>
        /// Alarms share the point dictionary with point telemetry and summarised alarms. A
        /// collection identity therefore maps to one point layer, whichever of the three kinds
        /// created it.
        /// </summary>
        public void CriarApontamentoAlarme(ColecaoApontamentoAlarme colecao)
        {
            // The returned index is also stored in CurrentLayerPontosIndex on the base component.
            CurrentLayerPontosIndex = CriarLayer(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, colecao.Identidade,
                colecao.Alarmes.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>
        /// Same path as the alarms: each record becomes its geometry paired with its single sensor
        /// value.
        /// </summary>
        public void CriarTelemetriaPontoal(ColecaoTelemetriaPontual colecao)
        {
            CurrentLayerPontosIndex = CriarLayer(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>
        /// Summarised alarms carry no sensor value, so each record gets one value whose identity is
        /// the collection's sensor.
        /// </summary>
        public void CriarApontamentoAlarmeResumido(ColecaoApontamentoAlarmeResumido colecao)
        {
            // With one value per record, IndiceSensor yields column 0 whether the identity matches
            // or not.
            CurrentLayerPontosIndex = CriarLayer(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, colecao.Identidade,
                colecao.Alarmes.Select(a => Item(a, colecao.IdentidadeSensor)), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>
        /// Intermittent records become polylines in their own layer list and dictionary.
        /// </summary>
        public void CriarTelemetriaIntermitente(ColecaoTelemetriaIntermitente colecao)
        {
            CurrentLayerPolylineIndex = CriarLayer(LayerPrimitiveKdTree.PolyLine, TelemetriaIntermitenteLayerPolylineIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>One polygon per stretch, with the mean of its sections' values.</summary>
        public void CriarTelemetriaContinua(ColecaoTelemetriaContinua colecao)
        {
            // Each record becomes a single polygon valued by the mean of its sections (see Item
            // for TelemetriaContinuaGeometria).
            CurrentLayerPolygonIndex = CriarLayer(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>One polygon per section of each stretch, with the section's values.</summary>
        public void CriarTelemetriaContinuaPorSecao(ColecaoTelemetriaContinua colecao)
        {
            // SelectMany expands each record into one item per section, so a record with 4
            // sections adds 4 polygons.
            CurrentLayerPolygonIndex = CriarLayer(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.SelectMany(ItensPorSecao), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>
        /// Visibility comes from the caller here, not from the collection.
        /// </summary>
        public void CriarTelemetriaPontualResumida(ColecaoTelemetriaPontualResumida colecao, bool visivel)
        {
            CurrentLayerPontosArrayIndex = CriarLayer(LayerPrimitiveKdTree.PontosArray, TelemetriaPontualResumidaLayerPontosArrayIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, visivel);
        }

        /// <summary>
        /// As for the summarised point telemetry, the caller decides visibility.
        /// </summary>
        public void CriarTelemetriaIntermitenteResumida(ColecaoTelemetriaIntermitenteResumida colecao, bool visivel)
        {
            CurrentLayerPolylineArrayIndex = CriarLayer(LayerPrimitiveKdTree.PolylineArray, TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, visivel);
        }

        public void CriarTelemetriaContinuaResumida(ColecaoTelemetriaContinuaResumida colecao)
        {
            // Summarised continuous records already carry a value list, which is used as it
            // stands.
            CurrentLayerPolygonResumidoIndex = CriarLayer(LayerPrimitiveKdTree.PolygonResumido, TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary, colecao.Identidade,
                colecao.Telemetrias.Select(Item), colecao.Legenda, colecao.IdentidadeSensor, colecao.Visivel);
        }

        /// <summary>
        /// Each record goes to the layer of its work session's applying device. Records whose
        /// device has no point layer are dropped.
        /// </summary>
        public void AddToApontamentoAlarme(IEnumerable<ApontamentoAlarme> itens) => AdicionarItens(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, itens, a => a.IdentidadeSessao, Item);

        public void AddToTelemetriaPontoal(IEnumerable<TelemetriaPontual> itens) => AdicionarItens(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        /// <summary>
        /// The sensor identity is null here. Sensores reads only the values, so the alarm count
        /// still reaches the layer.
        /// </summary>
        public void AddToApontamentoAlarmeResumido(IEnumerable<ApontamentoAlarmeResumido> itens) => AdicionarItens(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, itens, a => a.IdentidadeSessao, a => Item(a, null));

        public void AddToTelemetriaIntermitente(IEnumerable<TelemetriaIntermitente> itens) => AdicionarItens(LayerPrimitiveKdTree.PolyLine, TelemetriaIntermitenteLayerPolylineIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        /// <summary>
        /// Appends records in the mean-of-sections form, whichever form the layer was created with.
        /// </summary>
        public void AddToTelemetriaContinua(IEnumerable<TelemetriaContinuaGeometria> itens) => AdicionarItens(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        public void AddToTelemetriaContinuaPorSecao(IEnumerable<TelemetriaContinuaGeometria> itens)
        {
            // Each record is expanded into its sections. The lambda captures the record, so every
            // section is routed by the record's own session, and a notification is raised once per
            // record.
            foreach (var telemetria in itens)
                AdicionarItens(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, ItensPorSecao(telemetria), _ => telemetria.IdentidadeSessao, i => i);
        }

        public void AddToTelemetriaPontualResumida(IEnumerable<TelemetriaPontualResumida> itens) => AdicionarItens(LayerPrimitiveKdTree.PontosArray, TelemetriaPontualResumidaLayerPontosArrayIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        public void AddTelemetriaIntermitenteResumida(IEnumerable<TelemetriaIntermitenteResumida> itens) => AdicionarItens(LayerPrimitiveKdTree.PolylineArray, TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        public void AddTelemetriaContinuaResumida(IEnumerable<TelemetriaContinuaResumidaGeometria> itens) => AdicionarItens(LayerPrimitiveKdTree.PolygonResumido, TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary, itens, t => t.IdentidadeSessao, Item);

        /// <summary>
        /// Works for point telemetry and alarms alike because both are indexed in the same
        /// dictionary.
        /// </summary>
        public void SetNewLegendaTelemetriaPontualOrApontamentoAlarme(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, identidade, legenda);

        /// <summary>New legend of a summarised point telemetry or, when it has no such layer, of a summarised alarm.</summary>
        public void SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda)
        {
            // The summarised point layer takes precedence. An identity found only in the point
            // dictionary, as summarised alarms are, falls through to the point layer.
            if (TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.ContainsKey(identidade))
                MudarLegenda(LayerPrimitiveKdTree.PontosArray, TelemetriaPontualResumidaLayerPontosArrayIndexDictionary, identidade, legenda);
            else
                MudarLegenda(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, identidade, legenda);
        }

        /// <summary>
        /// An identity with no layer leaves the map unchanged.
        /// </summary>
        public void SetNewLegendaTelemetriaIntermitente(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolyLine, TelemetriaIntermitenteLayerPolylineIndexDictionary, identidade, legenda);

        public void SetNewLegendaTelemetriaContinua(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, identidade, legenda);

        public void SetNewLegendaTelemetriaIntermitenteResumida(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolylineArray, TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary, identidade, legenda);

        public void SetNewLegendaTelemetriaContinuaResumida(IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda) => MudarLegenda(LayerPrimitiveKdTree.PolygonResumido, TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary, identidade, legenda);

        /// <summary>
        /// The sensor column is recomputed from the collection's current records, so those records
        /// must hold the new sensor for it to be found. Otherwise column 0 is used.
        /// </summary>
        public void SetNewSensorIndexApontamentoAlarme(ColecaoApontamentoAlarme colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, colecao.Identidade, colecao.Alarmes.Select(Item), sensor);

        public void SetNewSensorIndexTelemetriaPontual(ColecaoTelemetriaPontual colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.Pontos, TelemetriaPontualLayerPontosIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        public void SetNewSensorIndexTelemetriaIntermitente(ColecaoTelemetriaIntermitente colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.PolyLine, TelemetriaIntermitenteLayerPolylineIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        /// <summary>
        /// Only the mean-of-sections form of the items is searched, taking the identities from the
        /// first section with values.
        /// </summary>
        public void SetNewSensorIndexTelemetriaContinua(ColecaoTelemetriaContinua colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.Polygono, TelemetriaContinuaLayerPolygonIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        /// <summary>
        /// Summarised point records each hold one value, so the resulting column is 0.
        /// </summary>
        public void SetNewSensorIndexTelemetriaPontualResumida(ColecaoTelemetriaPontualResumida colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.PontosArray, TelemetriaPontualResumidaLayerPontosArrayIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        public void SetNewSensorIndexTelemetriaIntermitenteResumida(ColecaoTelemetriaIntermitenteResumida colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.PolylineArray, TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        public void SetNewSensorIndexTelemetriaContinuaResumida(ColecaoTelemetriaContinuaResumida colecao, IdentidadeSensor sensor) => MudarSensor(LayerPrimitiveKdTree.PolygonResumido, TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary, colecao.Identidade, colecao.Telemetrias.Select(Item), sensor);

        #endregion Telemetrias e alarmes

        #region Vehicles

        /// <summary>Scale the vehicles and implements are drawn with.</summary>
        public double EscalaVeiculos => escalaVeiculos;

        /// <summary>Positions of the selected vehicle where the floor lines were laid (above the minimum speed).</summary>
        public IReadOnlyList<Position2D> LinhasNoPiso => linhasNoPiso;

        /// <summary>The floor lines run with the vehicle (it goes fast) instead of standing still.</summary>
        public bool LinhasNoPisoEmMovimento { get; private set; }

        public void AddVehicle(DispositivoTrabalhando vehicle)
        {
            // When there is no status or no position sensor status, the vehicle starts at
            // Position2D.Zero with the default heading.
            var posicao = vehicle.Status?.StatusSensorPosicao;
            // The whole DispositivoTrabalhando is kept as the vehicle's device object.
            AdicionarVeiculo(new VeiculoMapa(vehicle, posicao?.Posicao ?? Position2D.Zero, posicao?.Heading ?? default));
        }

        /// <summary>Takes the vehicle off the map; the vehicles after it move one index down.</summary>
        public void RemoveSpecificVehicle(IdentidadeDispositivo identidadeDispositivo)
        {
            // An unknown identity is ignored rather than treated as an error.
            if (!VehiclesIndexDictionary.TryGetValue(identidadeDispositivo, out var index))
                return;
            // The vehicle is removed by its current index before the map entries are renumbered.
            RemoverVeiculo(index);
            VehiclesIndexDictionary.Remove(identidadeDispositivo);
            // Closes the gap left by the removed entry. With A→0, B→1 and C→2, removing B leaves
            // A→0 and C→1. The keys are copied to an array before any value is changed.
            foreach (var identidade in VehiclesIndexDictionary.Where(x => x.Value > index).Select(x => x.Key).ToArray())
                VehiclesIndexDictionary[identidade]--;
        }

        public override void ClearAllVehicles()
        {
            // Cleared together with the vehicles so that no identity keeps an index of a vehicle
            // that is gone.
            VehiclesIndexDictionary.Clear();
            base.ClearAllVehicles();
        }

        public void SetEscalaVehiculos(double escala)
        {
            // No range check is made; the value is stored as given.
            escalaVeiculos = escala;
            OnPropertyChanged(nameof(EscalaVeiculos));
        }

        /// <summary>Lays the floor lines at the selected vehicle; they run with it when it goes fast.</summary>
        public void UpdateSelectedVehicleFloorLines(bool emMovimento)
        {
            // A negative index means no vehicle is selected; nothing is recorded and no
            // notification is raised.
            if (SelectedVehicleIndex < 0)
                return;
            // The selected vehicle's current position is appended. Repeated calls at the same
            // place add duplicate points.
            linhasNoPiso.Add(Veiculos[SelectedVehicleIndex].Posicao);
            // Only the latest call's flag is kept; it applies to the whole list of lines.
            LinhasNoPisoEmMovimento = emMovimento;
            OnPropertyChanged(nameof(LinhasNoPiso));
        }

        #endregion Vehicles

        #region Implements

        /// <summary>
        /// Read-only view over the live list, so readers see later additions and clears.
        /// </summary>
        public IReadOnlyList<ImplementoMapa> Implementos => implementos;

        /// <summary>Puts the controller's implement behind the selected vehicle.</summary>
        public void CreateVehicleImplement(Controlador controlador, float escala)
        {
            // The section states are copied from the controller at creation. Later changes go
            // through SetStatusFromSectionFromSelectedVehicle, not through the controller.
            implementos.Add(new ImplementoMapa(controlador, escala));
            OnPropertyChanged(nameof(Implementos));
        }

        public void ClearAllImplements()
        {
            // Clearing shifts nothing else. Any implement indexes callers still hold become
            // invalid.
            implementos.Clear();
            OnPropertyChanged(nameof(Implementos));
        }

        /// <summary>Sets whether a section of an implement applies; a section past the known ones is added.</summary>
        public void SetStatusFromSectionFromSelectedVehicle(int implementIndex, int secaoIndex, bool status)
        {
            // Writes the same list that Secoes exposes. An implementIndex outside the list makes
            // the List indexer throw.
            var secoes = implementos[implementIndex].SecoesLista;
            // Pads with false up to the requested section. With 3 known sections and secaoIndex 5,
            // sections 3, 4 and 5 are added as false, then 5 is set.
            while (secoes.Count <= secaoIndex)
                secoes.Add(false);
            secoes[secaoIndex] = status;
            OnPropertyChanged(nameof(Implementos));
        }

        #endregion Implements

        #region Layer helpers

        /// <summary>
        /// Shared path of every create method: builds or rebuilds a layer and records its index for
        /// the identity.
        /// </summary>
        int CriarLayer(List<LayerKdTreeShapes> layers, Dictionary<IdentidadeDispositivoAplicando, int> indices, IdentidadeDispositivoAplicando identidade,
            IEnumerable<(object Geometria, IReadOnlyList<ValorSensor> Valores)> itens, LegendWithPaint legenda, IdentidadeSensor sensor, bool visivel)
        {
            // Materialised once because the items are read three times below: for the geometries,
            // the sensor values and the sensor column.
            var lista = itens.ToArray();
            // Passes the identity's existing index, or −1 when it has none, and the base overload
            // returns the index to use.
            int index = CriarLayer(layers, lista.Select(i => i.Geometria), lista.Select(i => Sensores(i.Valores)), legenda,
                IndiceSensor(lista.Select(i => i.Valores), sensor), true, indices.TryGetValue(identidade, out var existente) ? existente : -1, visivel);
            // Overwrites any earlier index for the identity, so the dictionary always holds the
            // index of the last create.
            indices[identidade] = index;
            return index;
        }

        /// <summary>
        /// Appends records to layers that already exist, each record routed by its work session's
        /// applying device identity.
        /// </summary>
        void AdicionarItens<T>(List<LayerKdTreeShapes> layers, Dictionary<IdentidadeDispositivoAplicando, int> indices, IEnumerable<T> itens,
            Func<T, IdentidadeSessaoDeTrabalho> sessao, Func<T, (object Geometria, IReadOnlyList<ValorSensor> Valores)> item)
        {
            foreach (var telemetria in itens)
                if (indices.TryGetValue(sessao(telemetria).IdentidadeDispositivoAplicando, out var index))
                {
                    // The item delegate converts the record only once its layer is known.
                    var (geometria, valores) = item(telemetria);
                    layers[index].Adicionar(geometria, Sensores(valores));
                }
            // Raised once per call, even when no record found a layer.
            OnPropertyChanged(nameof(LayerPrimitiveKdTree));
        }

        void MudarLegenda(List<LayerKdTreeShapes> layers, Dictionary<IdentidadeDispositivoAplicando, int> indices, IdentidadeDispositivoAplicando identidade, LegendWithPaint legenda)
        {
            // Unknown identities are ignored.
            if (indices.TryGetValue(identidade, out var index))
                MudarLegenda(layers, index, legenda);
        }

        void MudarSensor(List<LayerKdTreeShapes> layers, Dictionary<IdentidadeDispositivoAplicando, int> indices, IdentidadeDispositivoAplicando identidade,
            IEnumerable<(object Geometria, IReadOnlyList<ValorSensor> Valores)> itens, IdentidadeSensor sensor)
        {
            // The column is found by IndiceSensor over the given items, then applied to the
            // existing layer.
            if (indices.TryGetValue(identidade, out var index))
                MudarColuna(layers, index, IndiceSensor(itens.Select(i => i.Valores), sensor));
        }

        /// <summary>Place of the sensor among the values of the items (0 when they do not have it).</summary>
        static int IndiceSensor(IEnumerable<IReadOnlyList<ValorSensor>> valores, IdentidadeSensor sensor)
        {
            // The first non-empty value list stands for all items; the others are assumed to list
            // their sensors in the same order.
            var primeiro = valores.FirstOrDefault(v => v.Count > 0);
            // No items, or only empty ones, give column 0.
            if (primeiro == null)
                return 0;
            // IndexOf returns −1 for a missing sensor, and Max turns that into 0. With identities
            // A, B and C, sensor B gives 1 and sensor D gives 0.
            return Math.Max(0, primeiro.Select(v => v.Identidade).ToList().IndexOf(sensor));
        }

        /// <summary>
        /// Keeps only the numeric values, in the same order as the identities that IndiceSensor
        /// searched.
        /// </summary>
        static Sensors Sensores(IReadOnlyList<ValorSensor> valores) => new Sensors(valores.Select(v => v.Valor).ToArray());

        /// <summary>
        /// Every single-value record becomes a one-element list, so its sensor column is always 0.
        /// </summary>
        static (object, IReadOnlyList<ValorSensor>) Item(ApontamentoAlarme a) => (a.Geometria, new[] { a.Valor });

        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaPontual t) => (t.Geometria, new[] { t.Valor });

        /// <summary>A summarised alarm is valued by how many alarms it sums up.</summary>
        static (object, IReadOnlyList<ValorSensor>) Item(ApontamentoAlarmeResumido a, IdentidadeSensor sensor) => (a.Geometria, new[] { new ValorSensor(sensor, a.Quantidade) });

        /// <summary>
        /// Same single-value form as the point records, with the polyline geometry.
        /// </summary>
        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaIntermitente t) => (t.Geometria, new[] { t.Valor });

        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaPontualResumida t) => (t.Geometria, new[] { t.Valor });

        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaIntermitenteResumida t) => (t.Geometria, new[] { t.Valor });

        /// <summary>
        /// Uses the record's own value list without averaging.
        /// </summary>
        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaContinuaResumidaGeometria t) => (t.Geometria, t.Valores);

        /// <summary>The stretch valued by the mean, sensor by sensor, of its sections' values.</summary>
        static (object, IReadOnlyList<ValorSensor>) Item(TelemetriaContinuaGeometria t)
        {
            // Sections with no values are left out of the mean entirely.
            var secoes = t.Secoes.Where(s => s.Valores.Count > 0).ToArray();
            // A record with no valued section is still drawn, with an empty value list.
            if (secoes.Length == 0)
                return (t.Geometria, new ValorSensor[0]);
            // Averages position by position, taking identities from the first section. A section
            // shorter than the first counts as 0 at missing positions but still counts in the
            // division. Sections [2, 4] and [6] give means 4 and 2.
            var media = secoes[0].Valores
                .Select((v, i) => new ValorSensor(v.Identidade, secoes.Average(s => i < s.Valores.Count ? s.Valores[i].Valor : 0f)))
                .ToArray();
            return (t.Geometria, media);
        }

        /// <summary>
        /// Each section keeps its own geometry and values, including sections that have no values.
        /// </summary>
        static IEnumerable<(object, IReadOnlyList<ValorSensor>)> ItensPorSecao(TelemetriaContinuaGeometria t) =>
            t.Secoes.Select(s => ((object)s.Geometria, s.Valores));

        #endregion Layer helpers
    }
}
