/*
 * Tests for the map control that binds observable collections of vehicles, implements, telemetry,
 * alarm records and shapes to a map component and its k-d tree layers. Each test assigns
 * collections to the control's properties, then changes the collections or the items inside them.
 * It then checks that the component's vehicle, implement and image lists, and the layers'
 * geometries, colours and visibility, follow those changes. xUnit creates a new class instance for
 * each fact, so every test starts from a fresh control. Helpers build identities, statuses and
 * geometries from small fixed numbers, and the shared legend maps sensor values to green or red so
 * colours can be asserted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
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
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Numerics;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class MapaShapeMaquinaUITests
    {
        /// <summary>
        /// One application type is shared by every identity. Dose and Velocidade differ only in
        /// their number, which lets a test switch the sensor a collection reads.
        /// </summary>
        static readonly IdentidadeTipoAplicacao Tipo = new IdentidadeTipoAplicacao(1);
        static readonly IdentidadeSensor Dose = new IdentidadeSensor(Tipo, 1);
        static readonly IdentidadeSensor Velocidade = new IdentidadeSensor(Tipo, 2);
        // Below 5 green, from 5 up red.
        static readonly LegendaExample Legenda = new LegendaExample(Colors.Green, Colors.Red, 0, 10, 2, false);

        /// <summary>
        /// A readonly instance field, so each fact gets a new control. Componente and Layers read
        /// through it on each access and so see the control's current component.
        /// </summary>
        readonly MapaShapeMaquinaUI mapa = new MapaShapeMaquinaUI();
        MapaComponentMaquina Componente => mapa.MapaComponentMaquina;
        LayerPrimitiveKdTree Layers => mapa.MapaComponentMaquina.LayerPrimitiveKdTree;

        static Position2D P(double lat, double lon) => new Position2D(new ArcDegree(lat), new ArcDegree(lon));

        /// <summary>
        /// The number n becomes the device number, wrapped in UInt24, and is paired with the shared
        /// application type.
        /// </summary>
        static IdentidadeDispositivoAplicando Aplicando(int n) => new IdentidadeDispositivoAplicando(new IdentidadeDispositivo(new UInt24(n)), Tipo);

        /// <summary>
        /// Each call stamps the session with the current time. No assertion compares sessions.
        /// </summary>
        static IdentidadeSessaoDeTrabalho Sessao(int n) => new IdentidadeSessaoDeTrabalho(Aplicando(n), CoarseSolribexEpochDateTime.Now);

        /// <summary>
        /// Only the position, the heading in degrees and the speed in km/h vary. The remaining
        /// status fields are fixed so they cannot affect the assertions.
        /// </summary>
        static StatusDispositivoTrabalhando Status(Position2D posicao, double heading, double kmh) =>
            new StatusDispositivoTrabalhando(new StatusSensorPosicao(CoarseSolribexEpochDateTime.Now, posicao, new ArcDegree(heading), Metre.Zero,
                new KilometrePerHour(kmh), StatusSensorPosicao.QualidadeSensorPosicao.Posicao3D, ArcDegree.Zero, 9, 0));

        /// <summary>
        /// A working vehicle starts at the given point with heading 0 and speed 0.
        /// </summary>
        static DispositivoTrabalhando Veiculo(int n, Position2D posicao) => new DispositivoTrabalhando(new IdentidadeDispositivo(new UInt24(n)), Status(posicao, 0, 0), null);

        /// <summary>
        /// A controller section whose only varied value is whether it applies. The tests read these
        /// flags back as the implement's Secoes list.
        /// </summary>
        static ControladorSecao Secao(bool aplica) => new ControladorSecao(null, aplica, GeoPolygon2D.Zero, Position2D.Zero);

        /// <summary>
        /// A point telemetry for device n carrying a Dose reading. Under the shared legend, valor 2
        /// is expected green and valor 8 red.
        /// </summary>
        static TelemetriaPontual Pontual(int n, Position2D p, float valor) => new TelemetriaPontual(new IdentidadeTelemetriaPontual(Aplicando(n), 0, SolribexEpochDateTime.Now), Sessao(n), p, new ValorSensor(Dose, valor));

        /// <summary>
        /// A one-degree square whose lower edge lies at the given latitude, spanning longitude 0 to
        /// 1. Quadrado(0) and Quadrado(1) share an edge. The Geometrias assertions rely on two
        /// calls with the same latitude comparing equal.
        /// </summary>
        static GeoPolygon2D Quadrado(double lat) => new GeoPolygon2D(new[] { P(lat, 0), P(lat, 1), P(lat + 1, 1), P(lat + 1, 0) });

        /// <summary>
        /// A summarised alarm record for device n at point p with a count. Passing
        /// FabricaIdentidadeAlarmeVeiculo.Bandeira as alarme makes a record the tests look for in
        /// the component's Bandeira image.
        /// </summary>
        static ApontamentoAlarmeResumido Resumido(int n, IdentidadeAlarme alarme, Position2D p, int quantidade) =>
            new ApontamentoAlarmeResumido(new IdentidadeApontamentoAlarmeResumido(Aplicando(n), alarme, CoarseSolribexEpochDateTime.Now), Sessao(n), p, quantidade);

        /// <summary>
        /// Copies the layer colours into an array so Assert.Equal compares them element by element,
        /// in order.
        /// </summary>
        static Color[] Cores(LayerKdTreeShapes layer) => layer.Cores.ToArray();

        /// <summary>A collection that hands several items to its listeners in one change.</summary>
        sealed class ColecaoEmLote<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Adds the items straight to the inner Items list, which raises no per-item events. It
            /// then raises a single Add notification carrying all the items, so the control must
            /// handle one change with several new items.
            /// </summary>
            public void Adicionar(params T[] itens)
            {
                // The start index is read before adding. With an empty collection and two items,
                // both are reported starting at index 0.
                int inicio = Count;
                foreach (var item in itens)
                    Items.Add(item);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itens, inicio));
            }
        }

        [Fact]
        public void Veiculos_e_implementos_chegam_ao_mapa_e_o_selecionado_segue_o_status()
        {
            var v1 = Veiculo(1, P(-22, -47));
            var v2 = Veiculo(2, P(-23, -48));
            // The list is assigned holding one vehicle and a second is added later, so both the
            // initial load and the add notification are exercised.
            var veiculos = new ObservableCollection<DispositivoTrabalhando> { v1 };
            mapa.Veiculos = veiculos;
            veiculos.Add(v2);
            // Adding v2 leaves the selection on v1, the first vehicle of the assigned list.
            Assert.Same(v1, mapa.SelectedVehicle);
            Assert.Equal(new object[] { v1, v2 }, Componente.Veiculos.Select(v => v.Dispositivo));

            mapa.SelectedVehicle = v2;
            // Selecting v2 moves the component's selected index to 1, v2's position in the list.
            Assert.Equal(1, Componente.SelectedVehicleIndex);
            // A new status for the selected v2 at 10 km/h and heading 90 must update the control's
            // GPS fields and the component's vehicle entry. It must also start the floor line with
            // exactly this one point.
            v2.Status = Status(P(-23.001, -48.002), 90, 10);
            Assert.Equal(P(-23.001, -48.002), mapa.SelectedVehiclePosicaoGps);
            Assert.Equal(new ArcDegree(90), mapa.SelectedVehicleGpsHeading);
            Assert.Equal(P(-23.001, -48.002), Componente.Veiculos[1].Posicao);
            Assert.Equal(new ArcDegree(90), Componente.Veiculos[1].Heading);
            Assert.Equal(new[] { P(-23.001, -48.002) }, Componente.LinhasNoPiso);
            Assert.True(Componente.LinhasNoPisoEmMovimento);

            // Below the minimum speed the vehicle moves but keeps its heading and floor lines.
            v2.Status = Status(P(-23.002, -48.002), 180, 0.5);
            // Only the position follows this status. The heading and point-count checks show that
            // the 180 degree heading and a second floor-line point were not taken.
            Assert.Equal(P(-23.002, -48.002), Componente.Veiculos[1].Posicao);
            Assert.Equal(new ArcDegree(90), Componente.Veiculos[1].Heading);
            Assert.Single(Componente.LinhasNoPiso);

            // An implement with two sections, the first applying and the second not. The
            // component's Secoes list mirrors those flags in order.
            var implemento = new Controlador(new IdentidadeDispositivoControlando(new IdentidadeDispositivo(new UInt24(7)), IdentidadeTipoControlador.Fertil), null, null,
                new[] { Secao(true), Secao(false) });
            mapa.Implements = new ObservableCollection<Controlador> { implemento };
            Assert.Equal(new[] { true, false }, Componente.Implementos.Single().Secoes);
            // Sections are replaced on the controller itself, with no collection change, and still
            // reach the component. The count is allowed to grow from two to three.
            implemento.SubstituirSecoes(new[] { Secao(false), Secao(true), Secao(true) }, false);
            Assert.Equal(new[] { false, true, true }, Componente.Implementos.Single().Secoes);

            // The vehicle scale passes to the component unchanged.
            mapa.EscalaVeiculos = 2.5;
            Assert.Equal(2.5, Componente.EscalaVeiculos);
        }

        [Fact]
        public void Cada_colecao_de_telemetria_e_alarme_vira_uma_layer_colorida_pela_legenda()
        {
            // Point values 2 and 8 are expected as green then red in the first point layer.
            var pontual = new ColecaoTelemetriaPontual(Aplicando(1), Legenda, Dose, new[] { Pontual(1, P(1, 1), 2), Pontual(1, P(1, 2), 8) });
            var colecoes = new ObservableCollection<ColecaoTelemetriaPontual> { pontual };
            // The assertions below expect point telemetry in LayerPontos 0, full alarm records in
            // LayerPontos 1 and summarised alarms in LayerPontos 2.
            mapa.ColecaoDeColecaoTelemetriaPontual = colecoes;
            mapa.ColecaoDeColecaoApontamentoAlarme = new ObservableCollection<ColecaoApontamentoAlarme> {
                new ColecaoApontamentoAlarme(Aplicando(2), Legenda, Dose, new[] {
                    new ApontamentoAlarme(new IdentidadeApontamentoAlarme(Aplicando(2), new IdentidadeAlarme(Tipo, 5), CoarseSolribexEpochDateTime.Now), Sessao(2), P(2, 2), 0, 0, new ValorSensor(Dose, 9)) }) };
            // These summarised alarms use alarm number 5, not the flag identity, and are expected
            // as a green point layer.
            var resumidos = new ColecaoApontamentoAlarmeResumido(Aplicando(3), Legenda, Dose, new[] { Resumido(3, new IdentidadeAlarme(Tipo, 5), P(3, 3), 1) });
            mapa.ColecaoDeColecaoApontamentoAlarmeResumido = new ObservableCollection<ColecaoApontamentoAlarmeResumido> { resumidos };
            mapa.ColecaoDeColecaoTelemetriaIntermitente = new ObservableCollection<ColecaoTelemetriaIntermitente> {
                new ColecaoTelemetriaIntermitente(Aplicando(1), Legenda, Dose, new[] {
                    new TelemetriaIntermitente(new IdentidadeTelemetriaIntermitente(Aplicando(1), 0, SolribexEpochDateTime.Now), Sessao(1), new GeoEdge2D(P(0, 0), P(0, 1)), new ValorSensor(Dose, 6)) }) };
            // Section values 1 and 7 are expected as green and red. The layer geometries are
            // expected to be the two section squares, not the outer Quadrado(0) given to the
            // telemetry.
            var secoes = new[] { new TelemetriaContinuaGeometriaSecao(Quadrado(0), new[] { new ValorSensor(Dose, 1) }), new TelemetriaContinuaGeometriaSecao(Quadrado(1), new[] { new ValorSensor(Dose, 7) }) };
            mapa.ColecaoDeColecaoTelemetriaContinua = new ObservableCollection<ColecaoTelemetriaContinua> {
                new ColecaoTelemetriaContinua(Aplicando(1), Legenda, Dose, new[] {
                    new TelemetriaContinuaGeometria(new IdentidadeTelemetriaContinua(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1), Quadrado(0), secoes) }) };
            // Two positions share one value of 3, so the array layer is expected to hold a single
            // green colour.
            mapa.ColecaoDeColecaoTelemetriaPontualResumida = new ObservableCollection<ColecaoTelemetriaPontualResumida> {
                new ColecaoTelemetriaPontualResumida(Aplicando(1), Legenda, Dose, new[] {
                    new TelemetriaPontualResumida(new IdentidadeTelemetriaPontualResumida(Aplicando(1), CoarseSolribexEpochDateTime.Now), Sessao(1), CoarseSolribexEpochDateTime.Now, new[] { P(4, 4), P(4, 5) }, new ValorSensor(Dose, 3)) }) };
            // Value 5 sits on the threshold and is expected red.
            mapa.ColecaoDeColecaoTelemetriaIntermitenteResumida = new ObservableCollection<ColecaoTelemetriaIntermitenteResumida> {
                new ColecaoTelemetriaIntermitenteResumida(Aplicando(1), Legenda, Dose, new[] {
                    new TelemetriaIntermitenteResumida(new IdentidadeTelemetriaIntermitenteResumida(Aplicando(1), CoarseSolribexEpochDateTime.Now), Sessao(1), CoarseSolribexEpochDateTime.Now, new[] { new GeoEdge2D(P(5, 5), P(5, 6)) }, new ValorSensor(Dose, 5)) }) };
            // Value 4 with one true flag is expected as a single green summarised polygon.
            mapa.ColecaoDeColecaoTelemetriaContinuaResumida = new ObservableCollection<ColecaoTelemetriaContinuaResumida> {
                new ColecaoTelemetriaContinuaResumida(Aplicando(1), Legenda, Dose, new[] {
                    new TelemetriaContinuaResumidaGeometria(new IdentidadeTelemetriaContinuaResumida(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1), SolribexEpochDateTime.Now, Quadrado(6), new[] { new ValorSensor(Dose, 4) }, new[] { true }) }) };

            Assert.Equal(new[] { Colors.Green, Colors.Red }, Cores(Layers.LayerPontos[0]));
            Assert.Equal(new object[] { P(1, 1), P(1, 2) }, Layers.LayerPontos[0].Geometrias);
            Assert.Equal(new[] { Colors.Red }, Cores(Layers.LayerPontos[1]));
            Assert.Equal(new[] { Colors.Green }, Cores(Layers.LayerPontos[2]));
            Assert.Equal(new[] { Colors.Red }, Cores(Layers.LayerPolyLine[0]));
            // Two sections: one polygon per section, each with its own value.
            Assert.Equal(new[] { Colors.Green, Colors.Red }, Cores(Layers.LayerPolygono[0]));
            Assert.Equal(secoes.Select(s => (object)s.Geometria), Layers.LayerPolygono[0].Geometrias);
            Assert.Equal(new[] { Colors.Green }, Cores(Layers.LayerPontosArray[0]));
            Assert.Equal(new[] { Colors.Red }, Cores(Layers.LayerPolylineArray[0]));
            Assert.Equal(new[] { Colors.Green }, Cores(Layers.LayerPolygonResumido[0]));

            // A telemetry added to the collection's own Telemetrias list after binding appends a
            // third colour, red for value 9.
            pontual.Telemetrias.Add(Pontual(1, P(1, 3), 9));
            Assert.Equal(new[] { Colors.Green, Colors.Red, Colors.Red }, Cores(Layers.LayerPontos[0]));
            // Hiding a source collection hides its layer without emptying it.
            pontual.Visivel = false;
            Assert.False(Layers.LayerPontos[0].Visivel);
            resumidos.Visivel = false;
            Assert.False(Layers.LayerPontos[2].Visivel);
            // Removing the collection from the outer list empties layer 0 but keeps its slot. The
            // alarm layer therefore stays at index 1 with its single point.
            colecoes.Remove(pontual);
            Assert.Empty(Layers.LayerPontos[0].Geometrias);
            Assert.Single(Layers.LayerPontos[1].Geometrias);
        }

        [Fact]
        public void Shapes_viram_layers_com_a_coluna_e_a_legenda_escolhidas()
        {
            // Each shape point carries two numbers, and Coluna2 is selected. With 1, 9 and 9, 1
            // the expected colours are red then green.
            var talhao = new InformacaoShapePonto(new[] { new ShapePonto(P(1, 1), 1, 9), new ShapePonto(P(1, 2), 9, 1) }, legenda: Legenda, coluna: ColunaSelecionada.Coluna2);
            var shapes = new ObservableCollection<InformacaoShapePonto> { talhao };
            mapa.ColecaoDeInformacaoShapePonto = shapes;
            Assert.Equal(new[] { Colors.Red, Colors.Green }, Cores(Layers.LayerPontos[0]));

            // Changing the column on a bound shape recolours its existing layer in place,
            // reversing the order to green, red.
            talhao.Coluna = ColunaSelecionada.Descricao;
            Assert.Equal(new[] { Colors.Green, Colors.Red }, Cores(Layers.LayerPontos[0]));
            // A point added with no numbers is still appended, as the third geometry.
            talhao.Pontos.Add(new ShapePonto(P(1, 3)));
            Assert.Equal(P(1, 3), Layers.LayerPontos[0].Geometrias[2]);

            shapes.Add(new InformacaoShapePonto(new[] { new ShapePonto(P(2, 2)) }, legenda: Legenda));
            // After the add, index 1 is replaced. The last point layer is expected to hold the
            // replacement's two points, not the added shape's single point.
            shapes[1] = new InformacaoShapePonto(new[] { new ShapePonto(P(3, 3)), new ShapePonto(P(3, 4)) }, legenda: Legenda);
            Assert.Equal(new object[] { P(3, 3), P(3, 4) }, Layers.LayerPontos.Last().Geometrias);
            // Removing the first shape empties layer 0 instead of shifting the later layers down.
            shapes.RemoveAt(0);
            Assert.Empty(Layers.LayerPontos[0].Geometrias);

            var linhas = new InformacaoShapeLinha(new[] { new ShapeLinha(new GeoPolyLine2D(new[] { P(0, 0), P(0, 1) })) }, legenda: Legenda);
            // Replacing an element of Linhas and adding one are both expected to show up as the
            // new polyline in the mutable line layer.
            mapa.ColecaoDeInformacaoShapeLinhaMutable = new ObservableCollection<InformacaoShapeLinha> { linhas };
            var nova = new GeoPolyLine2D(new[] { P(9, 9), P(9, 8) });
            linhas.Linhas[0] = new ShapeLinha(nova);
            linhas.Linhas.Add(new ShapeLinha(nova));
            Assert.Equal(new object[] { nova, nova }, Layers.LayerPolylineMutable[0].Geometrias);
            linhas.Visivel = false;
            Assert.False(Layers.LayerPolylineMutable[0].Visivel);
        }

        [Fact]
        public void Shapes_removidos_ou_limpos_saem_do_mapa()
        {
            // Each local helper makes an item with one shape whose geometry depends on lat, so the
            // two items in each list differ.
            InformacaoShapePonto Pontos(double lat) => new InformacaoShapePonto(new[] { new ShapePonto(P(lat, lat)) }, legenda: Legenda);
            InformacaoShapeLinha Linhas(double lat) => new InformacaoShapeLinha(new[] { new ShapeLinha(new GeoPolyLine2D(new[] { P(lat, 0), P(lat, 1) })) }, legenda: Legenda);
            InformacaoShapePoligono Poligonos(double lat) => new InformacaoShapePoligono(new[] { new ShapePoligono(Quadrado(lat)) }, legenda: Legenda);

            var pontos = new ObservableCollection<InformacaoShapePonto> { Pontos(0), Pontos(1) };
            var linhas = new ObservableCollection<InformacaoShapeLinha> { Linhas(0), Linhas(1) };
            var poligonos = new ObservableCollection<InformacaoShapePoligono> { Poligonos(0), Poligonos(1) };
            var pontosMutable = new ObservableCollection<InformacaoShapePonto> { Pontos(0), Pontos(1) };
            var linhasMutable = new ObservableCollection<InformacaoShapeLinha> { Linhas(0), Linhas(1) };
            var poligonosMutable = new ObservableCollection<InformacaoShapePoligono> { Poligonos(0), Poligonos(1) };
            // Six separate collections, one per shape kind and mutability, each feeding its own
            // list of layers.
            mapa.ColecaoDeInformacaoShapePonto = pontos;
            mapa.ColecaoDeInformacaoShapeLinha = linhas;
            mapa.ColecaoDeInformacaoShapePoligono = poligonos;
            mapa.ColecaoDeInformacaoShapePontoMutable = pontosMutable;
            mapa.ColecaoDeInformacaoShapeLinhaMutable = linhasMutable;
            mapa.ColecaoDeInformacaoShapePoligonoMutable = poligonosMutable;

            // The point list is left whole here, while the other five lists each lose their second
            // item.
            linhas.RemoveAt(1);
            poligonos.RemoveAt(1);
            pontosMutable.RemoveAt(1);
            linhasMutable.RemoveAt(1);
            poligonosMutable.RemoveAt(1);
            // In each of the five layer lists, the first layer keeps its one geometry and the
            // second stays but is emptied, giving counts 1 and 0.
            foreach (var layers in new[] { Layers.LayerPolyLine, Layers.LayerPolygono, Layers.LayerPontosMutable, Layers.LayerPolylineMutable, Layers.LayerPolygonoMutable })
                Assert.Equal(new[] { 1, 0 }, layers.Select(l => l.Geometrias.Count));

            // Clearing the three immutable lists is expected to leave every layer they produced
            // empty.
            pontos.Clear();
            linhas.Clear();
            poligonos.Clear();
            Assert.All(Layers.LayerPontos.Concat(Layers.LayerPolyLine).Concat(Layers.LayerPolygono), l => Assert.Empty(l.Geometrias));
        }

        [Fact]
        public void Cada_shape_segue_na_sua_layer_chegando_junto_ou_reposto()
        {
            var primeiro = new InformacaoShapePonto(new[] { new ShapePonto(P(1, 1)) }, legenda: Legenda);
            var segundo = new InformacaoShapePonto(new[] { new ShapePonto(P(2, 2)) }, legenda: Legenda);
            // The batch collection reports both shapes in a single Add event starting at index 0.
            var lote = new ColecaoEmLote<InformacaoShapePonto>();
            mapa.ColecaoDeInformacaoShapePonto = lote;
            lote.Adicionar(primeiro, segundo);
            // A point added to the second shape after the batch must land only in layer 1, so
            // every item of the batch is followed on its own.
            segundo.Pontos.Add(new ShapePonto(P(3, 3)));
            Assert.Equal(new object[] { P(1, 1) }, Layers.LayerPontos[0].Geometrias);
            Assert.Equal(new object[] { P(2, 2), P(3, 3) }, Layers.LayerPontos[1].Geometrias);

            // Put back in its place twice, a mutable shape still takes each new point once.
            var mutaveis = new ObservableCollection<InformacaoShapePonto> { primeiro };
            mapa.ColecaoDeInformacaoShapePontoMutable = mutaveis;
            mutaveis[0] = primeiro;
            mutaveis[0] = primeiro;
            // After the self-replacements, P(4, 4) is expected exactly once after P(1, 1).
            primeiro.Pontos.Add(new ShapePonto(P(4, 4)));
            Assert.Equal(new object[] { P(1, 1), P(4, 4) }, Layers.LayerPontosMutable[0].Geometrias);
        }

        [Fact]
        public void Colecao_retirada_nao_mexe_mais_no_mapa()
        {
            // Each kind of collection is bound in a list and taken out of it: hiding it afterwards leaves its emptied layer as it is.
            void Retirar<T>(Action<ObservableCollection<T>> ligar, T colecao, Func<LayerKdTreeShapes> layer)
            {
                // Each collection is bound through a one-item list and removed from it at once.
                var colecoes = new ObservableCollection<T> { colecao };
                ligar(colecoes);
                colecoes.Remove(colecao);
                ((dynamic)colecao).Visivel = false;
                // The layer must stay visible. The type name labels which collection kind failed.
                Assert.True(layer().Visivel, typeof(T).Name);
            }

            // Each call names the layer slot its kind lands in, the same slots the colour test
            // checked.
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaPontual = c, new ColecaoTelemetriaPontual(Aplicando(1), Legenda, Dose, new[] { Pontual(1, P(1, 1), 2) }), () => Layers.LayerPontos[0]);
            Retirar(c => mapa.ColecaoDeColecaoApontamentoAlarme = c, new ColecaoApontamentoAlarme(Aplicando(2), Legenda, Dose, new[] {
                new ApontamentoAlarme(new IdentidadeApontamentoAlarme(Aplicando(2), new IdentidadeAlarme(Tipo, 5), CoarseSolribexEpochDateTime.Now), Sessao(2), P(2, 2), 0, 0, new ValorSensor(Dose, 9)) }), () => Layers.LayerPontos[1]);
            Retirar(c => mapa.ColecaoDeColecaoApontamentoAlarmeResumido = c, new ColecaoApontamentoAlarmeResumido(Aplicando(3), Legenda, Dose, new[] { Resumido(3, new IdentidadeAlarme(Tipo, 5), P(3, 3), 1) }), () => Layers.LayerPontos[2]);
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaIntermitente = c, new ColecaoTelemetriaIntermitente(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaIntermitente(new IdentidadeTelemetriaIntermitente(Aplicando(1), 0, SolribexEpochDateTime.Now), Sessao(1), new GeoEdge2D(P(0, 0), P(0, 1)), new ValorSensor(Dose, 6)) }), () => Layers.LayerPolyLine[0]);
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaContinua = c, new ColecaoTelemetriaContinua(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaContinuaGeometria(new IdentidadeTelemetriaContinua(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1), Quadrado(0), new TelemetriaContinuaGeometriaSecao[0]) }), () => Layers.LayerPolygono[0]);
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaPontualResumida = c, new ColecaoTelemetriaPontualResumida(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaPontualResumida(new IdentidadeTelemetriaPontualResumida(Aplicando(1), CoarseSolribexEpochDateTime.Now), Sessao(1), CoarseSolribexEpochDateTime.Now, new[] { P(4, 4) }, new ValorSensor(Dose, 3)) }), () => Layers.LayerPontosArray[0]);
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaIntermitenteResumida = c, new ColecaoTelemetriaIntermitenteResumida(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaIntermitenteResumida(new IdentidadeTelemetriaIntermitenteResumida(Aplicando(1), CoarseSolribexEpochDateTime.Now), Sessao(1), CoarseSolribexEpochDateTime.Now, new[] { new GeoEdge2D(P(5, 5), P(5, 6)) }, new ValorSensor(Dose, 5)) }), () => Layers.LayerPolylineArray[0]);
            Retirar(c => mapa.ColecaoDeColecaoTelemetriaContinuaResumida = c, new ColecaoTelemetriaContinuaResumida(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaContinuaResumidaGeometria(new IdentidadeTelemetriaContinuaResumida(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1), SolribexEpochDateTime.Now, Quadrado(6), new[] { new ValorSensor(Dose, 4) }, new[] { true }) }), () => Layers.LayerPolygonResumido[0]);

            // A group of flags taken out of the flags brings no new flag.
            var grupo = new ColecaoApontamentoAlarmeResumido(Aplicando(4), Legenda, Dose, new[] { Resumido(4, FabricaIdentidadeAlarmeVeiculo.Bandeira, P(1, 1), 1) });
            var bandeiras = new ObservableCollection<ColecaoApontamentoAlarmeResumido>();
            mapa.Bandeiras = bandeiras;
            bandeiras.Add(grupo);
            bandeiras.Remove(grupo);
            // The point added after removal is expected to be absent from the flag image, which
            // keeps only P(1, 1).
            grupo.Alarmes.Add(Resumido(4, FabricaIdentidadeAlarmeVeiculo.Bandeira, P(3, 3), 1));
            Assert.Equal(new[] { P(1, 1) }, Componente.Imagens[Componente.ImageIndexDictionary["Bandeira"]].Posicoes);
        }

        [Fact]
        public void Bandeiras_e_ajustes_chegam_ao_componente()
        {
            // One record uses the flag identity and one uses alarm number 9. Only the flag
            // positions are expected in the Bandeira image.
            var alarmes = new ColecaoApontamentoAlarmeResumido(Aplicando(1), Legenda, Dose, new[] {
                Resumido(1, FabricaIdentidadeAlarmeVeiculo.Bandeira, P(1, 1), 1), Resumido(1, new IdentidadeAlarme(Tipo, 9), P(2, 2), 1) });
            var avisos = new List<string>();
            // Records every property name the control raises. Assigning flags must not announce
            // the summarised alarm collection property.
            mapa.PropertyChanged += (_, e) => avisos.Add(e.PropertyName);
            mapa.Bandeiras = new ObservableCollection<ColecaoApontamentoAlarmeResumido> { alarmes };
            Assert.DoesNotContain(nameof(mapa.ColecaoDeColecaoApontamentoAlarmeResumido), avisos);
            alarmes.Alarmes.Add(Resumido(1, FabricaIdentidadeAlarmeVeiculo.Bandeira, P(3, 3), 1));
            // The flag image is found by name through ImageIndexDictionary, and its positions
            // follow the group's Alarmes list, including the record added after binding.
            var bandeira = Componente.Imagens[Componente.ImageIndexDictionary["Bandeira"]];
            Assert.Equal(new[] { P(1, 1), P(3, 3) }, bandeira.Posicoes);

            // Hiding flags and then showing all images turns the same image back on.
            mapa.HideShowBandera(false);
            Assert.False(bandeira.Visivel);
            mapa.HideShowAllImages(true);
            Assert.True(bandeira.Visivel);

            // The minimum distance in metres passes to the component's k-d tree setting unchanged.
            mapa.DistanciaMinimaKdTreeEnMetros = 350;
            Assert.Equal(350, Componente.DistanciaMinimaKdTree);
            var paint = new Paint(2, Colors.Blue);
            mapa.ManobraInfo = new ManobraInfo { Size = 3, Paint = paint, Position = P(1, 1), Angle = new ArcDegree(45), Direita = true };
            // ManobraInfo's five values are expected as one tuple in this order: size as float,
            // paint, position, angle and the Direita flag.
            Assert.Equal((3f, paint, P(1, 1), new ArcDegree(45), true), Componente.Manobra.Value);
        }

        [Fact]
        public void A_legenda_e_o_sensor_da_colecao_decidem_a_cor()
        {
            // The single summarised polygon carries Dose 2 and Velocidade 8, so the sensor the
            // collection reads decides between green and red.
            var colecao = new ColecaoTelemetriaContinuaResumida(Aplicando(1), Legenda, Dose, new[] {
                new TelemetriaContinuaResumidaGeometria(new IdentidadeTelemetriaContinuaResumida(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1), SolribexEpochDateTime.Now,
                    Quadrado(0), new[] { new ValorSensor(Dose, 2), new ValorSensor(Velocidade, 8) }, new[] { true }) });
            mapa.ColecaoDeColecaoTelemetriaContinuaResumida = new ObservableCollection<ColecaoTelemetriaContinuaResumida> { colecao };
            Assert.Equal(Colors.Green, Layers.LayerPolygonResumido[0].Cores.Single());

            // Switching the sensor recolours the existing polygon red, from value 8.
            colecao.IdentidadeSensor = Velocidade;
            Assert.Equal(Colors.Red, Layers.LayerPolygonResumido[0].Cores.Single());
            // A fixed legend gives blue whatever the values are.
            colecao.Legenda = new LegendaFixa(Colors.Blue);
            Assert.Equal(Colors.Blue, Layers.LayerPolygonResumido[0].Cores.Single());

            // With the section legend the sections are drawn, also of the telemetry that comes after the switch.
            TelemetriaContinuaGeometria Continua(double lat) => new TelemetriaContinuaGeometria(new IdentidadeTelemetriaContinua(Aplicando(1), SolribexEpochDateTime.Now), Sessao(1),
                Quadrado(lat), new[] { new TelemetriaContinuaGeometriaSecao(Quadrado(lat + 1), new[] { new ValorSensor(Dose, 1) }) });
            // Each continuous telemetry has an outer square at lat and one section square at lat +
            // 1.
            var continua = new ColecaoTelemetriaContinua(Aplicando(1), Legenda, Dose, new[] { Continua(0) });
            mapa.ColecaoDeColecaoTelemetriaContinua = new ObservableCollection<ColecaoTelemetriaContinua> { continua };
            // Before LegendaSecao is set, the outer Quadrado(0) is the drawn geometry.
            Assert.Equal(new object[] { Quadrado(0) }, Layers.LayerPolygono[0].Geometrias);
            continua.LegendaSecao = true;
            continua.Telemetrias.Add(Continua(2));
            // Continua(0) contributes its section Quadrado(1), and Continua(2) contributes
            // Quadrado(3).
            Assert.Equal(new object[] { Quadrado(1), Quadrado(3) }, Layers.LayerPolygono[0].Geometrias);
        }

        [Fact]
        public void Remover_e_limpar_tiram_do_mapa_so_o_que_foi_retirado()
        {
            var v1 = Veiculo(1, P(1, 1));
            var v2 = Veiculo(2, P(2, 2));
            var veiculos = new ObservableCollection<DispositivoTrabalhando> { v1, v2 };
            mapa.Veiculos = veiculos;
            // Removing v1, which was selected, clears the selection rather than moving it to v2.
            // v2's index drops from 1 to 0.
            veiculos.Remove(v1);
            Assert.Null(mapa.SelectedVehicle);
            Assert.Equal(0, Componente.VehiclesIndexDictionary[v2.Identidade]);
            Assert.Same(v2, Componente.Veiculos.Single().Dispositivo);
            // Clearing empties both the vehicle list and the identity-to-index map.
            veiculos.Clear();
            Assert.Empty(Componente.Veiculos);
            Assert.Empty(Componente.VehiclesIndexDictionary);

            // Another list of vehicles takes the place of the old one, and the selection moves to it.
            mapa.Veiculos = new ObservableCollection<DispositivoTrabalhando> { v1 };
            var v3 = Veiculo(3, P(3, 3));
            // Two lists are assigned in a row. The component shows only the last one and selects
            // its first vehicle, at index 0.
            mapa.Veiculos = new ObservableCollection<DispositivoTrabalhando> { v3, v2 };
            Assert.Equal(new object[] { v3, v2 }, Componente.Veiculos.Select(v => v.Dispositivo));
            Assert.Same(v3, mapa.SelectedVehicle);
            Assert.Equal(0, Componente.SelectedVehicleIndex);

            var a = new Controlador(new IdentidadeDispositivoControlando(new IdentidadeDispositivo(new UInt24(7)), IdentidadeTipoControlador.Fertil), null, null, new[] { Secao(true) });
            var b = new Controlador(new IdentidadeDispositivoControlando(new IdentidadeDispositivo(new UInt24(8)), IdentidadeTipoControlador.Fertil), null, null, new[] { Secao(false) });
            var implementos = new ObservableCollection<Controlador> { a, b };
            mapa.Implements = implementos;
            // Removing implement a reindexes b to 0 in the implement map.
            implementos.Remove(a);
            Assert.Same(b, Componente.Implementos.Single().Controlador);
            Assert.Equal(0, Componente.ImplementIndexDictionary[b.Identidade]);
            var avisos = 0;
            // Counts only Implementos notifications from the component, to check how many a
            // section change on b raises.
            Componente.PropertyChanged += (_, e) => avisos += e.PropertyName == nameof(Componente.Implementos) ? 1 : 0;
            b.SubstituirSecoes(new[] { Secao(true) }, false);
            // Exactly one notification after b's sections change, with a already removed.
            Assert.Equal(1, avisos);

            // Clearing the telemetry empties its layers and leaves the shape layers.
            mapa.ColecaoDeInformacaoShapePonto = new ObservableCollection<InformacaoShapePonto> { new InformacaoShapePonto(new[] { new ShapePonto(P(5, 5)) }, legenda: Legenda) };
            var colecoes = new ObservableCollection<ColecaoTelemetriaPontual> { new ColecaoTelemetriaPontual(Aplicando(1), Legenda, Dose, new[] { Pontual(1, P(1, 1), 2) }) };
            mapa.ColecaoDeColecaoTelemetriaPontual = colecoes;
            // Here the shape takes LayerPontos 0, so the telemetry sits at 1. Clearing empties the
            // telemetry layer and leaves the shape's point.
            colecoes.Clear();
            Assert.Single(Layers.LayerPontos[0].Geometrias);
            Assert.Empty(Layers.LayerPontos[1].Geometrias);
        }

        [Fact]
        public void Veiculo_repetido_ou_selecionado_fora_da_lista_e_recusado()
        {
            var v1 = Veiculo(1, P(1, 1));
            var veiculos = new ObservableCollection<DispositivoTrabalhando> { v1 };
            mapa.Veiculos = veiculos;

            // Assert.Throws passes only for exactly System.Exception, not a subtype. Vehicle
            // number 1 is already in the list, and the component must still hold a single vehicle.
            Assert.Throws<Exception>(() => veiculos.Add(Veiculo(1, P(2, 2))));
            Assert.Single(Componente.Veiculos);
            // Selecting a vehicle not in the list also throws, and the selected index stays 0.
            Assert.Throws<Exception>(() => mapa.SelectedVehicle = Veiculo(3, P(3, 3)));
            Assert.Equal(0, Componente.SelectedVehicleIndex);
        }
    }
}
