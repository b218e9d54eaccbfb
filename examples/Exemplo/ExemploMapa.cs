/*
 * Builds a sample machine map and prints what its component then exposes. It fills a
 * MapaShapeMaquinaUI with two vehicles, one implement with four sections, five dose telemetries,
 * two alarm points and a polygon shape layer, all sharing one legend and the dose sensor. The
 * tractor then gets three position updates, and only after every assignment are the component's
 * k-d tree layers, vehicles, floor lines and implement sections read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Numerics;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo
{
    /// <summary>
    /// The machine map: vehicles, an implement, a telemetry, an alarm and a shape layer, and the selected vehicle moving.
    /// </summary>
    static class ExemploMapa
    {
        /// <summary>
        /// Application type 1 and its sensor 1 tie every telemetry, alarm and sensor value below to
        /// one sensor identity.
        /// </summary>
        static readonly IdentidadeTipoAplicacao Tipo = new IdentidadeTipoAplicacao(1);
        static readonly IdentidadeSensor Dose = new IdentidadeSensor(Tipo, 1);

        static Position2D P(double lat, double lon) => new Position2D(new ArcDegree(lat), new ArcDegree(lon));

        static IdentidadeDispositivoAplicando Aplicando(int n) => new IdentidadeDispositivoAplicando(new IdentidadeDispositivo(new UInt24(n)), Tipo);

        /// <summary>
        /// Each call builds a new status stamped with the current coarse time and zero altitude.
        /// StatusDispositivoTrabalhando is a plain class, so each new instance differs by reference
        /// and Definir always raises PropertyChanged when it is assigned.
        /// </summary>
        static StatusDispositivoTrabalhando Status(Position2D posicao, double heading, double kmh) =>
            new StatusDispositivoTrabalhando(new StatusSensorPosicao(CoarseSolribexEpochDateTime.Now, posicao, new ArcDegree(heading), Metre.Zero,
                new KilometrePerHour(kmh), StatusSensorPosicao.QualidadeSensorPosicao.Posicao3D, ArcDegree.Zero, 9, 0));

        public static void Executar()
        {
            Console.WriteLine("== Mapa da máquina ==");
            var mapa = new MapaShapeMaquinaUI();
            var legenda = new LegendaExample(Colors.Green, Colors.Red, 0, 100, 3, false);

            // Vehicle 1 starts stopped at heading 0, and vehicle 2 sits 0.005 degrees away on both
            // axes at heading 45. Neither has a Trabalho.
            var trator = new DispositivoTrabalhando(new IdentidadeDispositivo(new UInt24(1)), Status(P(-22.7100, -47.6300), 0, 0), null);
            var colheitadeira = new DispositivoTrabalhando(new IdentidadeDispositivo(new UInt24(2)), Status(P(-22.7150, -47.6350), 45, 0), null);
            mapa.Veiculos = new ObservableCollection<DispositivoTrabalhando> { trator, colheitadeira };
            // Sections alternate by index: 0 and 2 are on, 1 and 3 are off. ControladorSecao turns
            // the null sensor array into an empty one.
            var secoes = Enumerable.Range(0, 4).Select(i => new ControladorSecao(null, i % 2 == 0, GeoPolygon2D.Zero, Position2D.Zero)).ToArray();
            mapa.Implements = new ObservableCollection<Controlador> {
                new Controlador(new IdentidadeDispositivoControlando(new IdentidadeDispositivo(new UInt24(10)), IdentidadeTipoControlador.Fertil), null, null, secoes) };

            var sessao = new IdentidadeSessaoDeTrabalho(Aplicando(1), CoarseSolribexEpochDateTime.Now);
            var doses = new[] { 12f, 48f, 71f, 95f, 33f };
            // The index spaces the five points north along one longitude, 0.0002 degrees apart.
            // For example, i = 0 gives latitude -22.7100 and i = 4 gives -22.7092, each paired
            // with the dose at the same index.
            var telemetrias = doses.Select((dose, i) => new TelemetriaPontual(new IdentidadeTelemetriaPontual(Aplicando(1), i, SolribexEpochDateTime.Now), sessao,
                P(-22.7100 + i * 0.0002, -47.6300), new ValorSensor(Dose, dose)));
            mapa.ColecaoDeColecaoTelemetriaPontual = new ObservableCollection<ColecaoTelemetriaPontual> {
                new ColecaoTelemetriaPontual(Aplicando(1), legenda, Dose, telemetrias) };
            var sessaoAlarme = new IdentidadeSessaoDeTrabalho(Aplicando(2), CoarseSolribexEpochDateTime.Now);
            // Two alarm points with values 5 and 88 sit at longitudes -47.6310 and -47.6307. Each
            // has relation status 0 and reference value 50.
            var alarmes = new ColecaoApontamentoAlarme(Aplicando(2), legenda, Dose, new[] { 5f, 88f }.Select((valor, i) =>
                new ApontamentoAlarme(new IdentidadeApontamentoAlarme(Aplicando(2), new IdentidadeAlarme(Tipo, 3), CoarseSolribexEpochDateTime.Now), sessaoAlarme,
                    P(-22.7110, -47.6310 + i * 0.0003), 0, 50, new ValorSensor(Dose, valor))));
            mapa.ColecaoDeColecaoApontamentoAlarme = new ObservableCollection<ColecaoApontamentoAlarme> { alarmes };
            // Hidden only after the collection is already in the map's list, so this is a change
            // to a collection the map holds rather than its starting state.
            alarmes.Visivel = false;
            var talhao = new GeoPolygon2D(new[] { P(-22.709, -47.629), P(-22.709, -47.631), P(-22.711, -47.631), P(-22.711, -47.629) });
            // Both polygons share the same outline but carry different attributes. With Coluna2
            // selected, the painted values are 80 and 10, while Coluna1 holds 20 and 60.
            mapa.ColecaoDeInformacaoShapePoligono = new ObservableCollection<InformacaoShapePoligono> {
                new InformacaoShapePoligono(new[] { new ShapePoligono(talhao, 20, 80), new ShapePoligono(talhao, 60, 10) }, "Talhões", legenda: legenda, coluna: ColunaSelecionada.Coluna2) };

            // The three updates run in order and leave the tractor at heading 80, slowed to 0.4
            // km/h. Each assignment raises its own change notice, and only the last status
            // remains.
            foreach (var (posicao, heading, kmh) in new[] { (P(-22.7102, -47.6301), 30.0, 8.0), (P(-22.7105, -47.6299), 35.0, 9.5), (P(-22.7106, -47.6299), 80.0, 0.4) })
                trator.Status = Status(posicao, heading, kmh);

            var componente = mapa.MapaComponentMaquina;
            var layers = componente.LayerPrimitiveKdTree;
            Imprimir("pontos", layers.LayerPontos);
            Imprimir("polígonos", layers.LayerPolygono);
            // Picks the component's selected vehicle by index. The next line prints it beside the
            // UI's own GPS position and heading for that vehicle.
            var selecionado = componente.Veiculos[componente.SelectedVehicleIndex];
            Console.WriteLine($"Veículos: {componente.Veiculos.Count}; selecionado {componente.SelectedVehicleIndex} em {selecionado.Posicao} rumo {selecionado.Heading}" +
                $" (SelectedVehiclePosicaoGps {mapa.SelectedVehiclePosicaoGps}, SelectedVehicleGpsHeading {mapa.SelectedVehicleGpsHeading}); linhas no piso: {componente.LinhasNoPiso.Count}");
            // Single throws unless the component holds exactly one implement. Each section flag
            // prints as ligada or desligada.
            Console.WriteLine($"Implemento: seções {string.Join(" ", componente.Implementos.Single().Secoes.Select(s => s ? "ligada" : "desligada"))}");
        }

        /// <summary>
        /// Prints one line per layer with its geometry count, its visibility and each colour as
        /// #RRGGBB, two uppercase hex digits per channel.
        /// </summary>
        static void Imprimir(string tipo, IReadOnlyList<LayerKdTreeShapes> layers)
        {
            for (int i = 0; i < layers.Count; i++)
                Console.WriteLine($"Layer de {tipo} {i}: {layers[i].Geometrias.Count} itens, visível={layers[i].Visivel}, cores {string.Join(" ", layers[i].Cores.Select(c => $"#{c.Red:X2}{c.Green:X2}{c.Blue:X2}"))}");
        }
    }
}
