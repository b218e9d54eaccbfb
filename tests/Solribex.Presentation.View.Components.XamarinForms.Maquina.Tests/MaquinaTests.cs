/*
 * Tests the machine view models: change notices on a working device and on a telemetry collection,
 * in-place swapping of a controller's sections, and the factory that turns continuous telemetry
 * into swath polygons. The static identity, session, origin and UTM zone are shared by every test.
 * The helpers Em and Metros convert between metre offsets from the origin and geographic positions
 * in that one zone, so expected geometry can be written in plain east and north metres. Each test
 * builds its own objects, so no state carries over between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class MaquinaTests
    {
        static readonly IdentidadeDispositivoAplicando Aplicando = new(new IdentidadeDispositivo(5), IdentidadeTipoAplicacao.Fertil);
        static readonly IdentidadeSessaoDeTrabalho Sessao = new(Aplicando, CoarseSolribexEpochDateTime.Now);
        static readonly Position2D Origem = new(new ArcDegree(-23.5), new ArcDegree(-47.5));
        /// <summary>
        /// The zone is fixed once from the origin so that Em and Metros project in the same zone;
        /// offsets only round-trip if both sides use it.
        /// </summary>
        static readonly UtmZone Zona = UtmZone.FromPosition(Origem);

        /// <summary>
        /// Builds a status in which only the position varies, so tests can tell two statuses apart
        /// by place alone.
        /// </summary>
        static StatusDispositivoTrabalhando Status(Position2D posicao) =>
            new(new StatusSensorPosicao(CoarseSolribexEpochDateTime.Now, posicao, ArcDegree.Zero, Metre.Zero, KilometrePerHour.Zero,
                StatusSensorPosicao.QualidadeSensorPosicao.Single, ArcDegree.Zero, 5, 0));

        /// <summary>Posição a <paramref name="leste"/> e <paramref name="norte"/> metros da origem.</summary>
        static Position2D Em(double leste, double norte)
        {
            // Projects the origin to UTM metres, adds the offsets, and converts the result back to
            // latitude and longitude in the same zone.
            var origem = Origem.ToUtm(Zona).ToMetrePoint();
            return new PositionUtm2D(new Metre(origem.X + leste), new Metre(origem.Y + norte)).ToGcs(Zona);
        }

        /// <summary>Os cantos do polígono em metros (leste, norte) da origem, arredondados ao centímetro.</summary>
        static (double, double)[] Metros(GeoPolygon2D poligono)
        {
            var origem = Origem.ToUtm(Zona).ToMetrePoint();
            // Each corner is projected and made relative to the origin, then rounded to 2
            // decimals; adding 0.0 turns a rounded -0 into 0.
            return poligono.Select(p => p.ToUtm(Zona).ToMetrePoint())
                .Select(p => (Math.Round(p.X - origem.X, 2) + 0.0, Math.Round(p.Y - origem.Y, 2) + 0.0)).ToArray();
        }

        /// <summary>
        /// A section whose only varying part is its status, with no sensor values and zero
        /// geometry, so event tests depend on status alone.
        /// </summary>
        static ControladorSecao Secao(bool status) => new(Array.Empty<ValorSensor>(), status, GeoPolygon2D.Zero, Position2D.Zero);

        [Fact]
        public void DispositivoTrabalhando_avisa_cada_novo_Status()
        {
            var veiculo = new DispositivoTrabalhando(new IdentidadeDispositivo(5), Status(Origem), null);
            var avisos = new List<string>();
            veiculo.PropertyChanged += (_, e) => avisos.Add(e.PropertyName);

            var novo = Status(Em(0, 1));
            veiculo.Status = novo;
            // Assigning the same instance a second time must raise nothing; the assertion expects
            // exactly one notice.
            veiculo.Status = novo;

            Assert.Equal(new[] { nameof(DispositivoTrabalhando.Status) }, avisos);
            Assert.Same(novo, veiculo.Status);
        }

        [Fact]
        public void ColecaoTelemetria_avisa_Visivel_e_guarda_as_telemetrias_observaveis()
        {
            var telemetria = new TelemetriaPontual(new IdentidadeTelemetriaPontual(Aplicando, 0, SolribexEpochDateTime.Now), Sessao, Origem,
                new ValorSensor(new IdentidadeSensor(IdentidadeTipoAplicacao.Fertil, 1), 3));
            // The collection is seeded with one telemetry, so Telemetrias starts with a count of
            // 1.
            var colecao = new ColecaoTelemetriaPontual(Aplicando, null, new IdentidadeSensor(IdentidadeTipoAplicacao.Fertil, 1), new[] { telemetria });
            var avisos = new List<string>();
            colecao.PropertyChanged += (_, e) => avisos.Add(e.PropertyName);
            int adicionadas = 0;
            // Sums NewItems across all CollectionChanged events, so one Add gives 1.
            colecao.Telemetrias.CollectionChanged += (_, e) => adicionadas += e.NewItems.Count;

            Assert.True(colecao.Visivel);
            colecao.Visivel = false;
            // Setting Visivel to false twice must yield a single Visivel notice.
            colecao.Visivel = false;
            colecao.Telemetrias.Add(telemetria);

            Assert.Equal(new[] { nameof(ColecaoTelemetriaPontual.Visivel) }, avisos);
            Assert.Equal(1, adicionadas);
            // The seeded item plus the one added gives 2.
            Assert.Equal(2, colecao.Telemetrias.Count);
        }

        [Fact]
        public void SubstituirSecoes_troca_no_lugar_so_as_secoes_que_mudaram_ou_refaz_a_lista()
        {
            var secoes = new[] { Secao(true), Secao(true), Secao(true) };
            var controlador = new Controlador(new IdentidadeDispositivoControlando(new IdentidadeDispositivo(5), IdentidadeTipoControlador.Fertil), null, null, secoes);
            var eventos = new List<(NotifyCollectionChangedAction, int)>();
            ((INotifyCollectionChanged)controlador.Secoes).CollectionChanged += (_, e) => eventos.Add((e.Action, e.NewStartingIndex));

            var novas = controlador.Secoes.ToArray();
            novas[0] = Secao(false);
            novas[2] = Secao(false);
            // Same count with false: only indexes 0 and 2 changed, so one Replace event is
            // expected for each and index 1 gets none.
            controlador.SubstituirSecoes(novas, false);

            Assert.Equal(new[] { (NotifyCollectionChangedAction.Replace, 0), (NotifyCollectionChangedAction.Replace, 2) }, eventos);
            Assert.Equal(new[] { false, true, false }, controlador.Secoes.Select(s => s.Status));

            eventos.Clear();
            // With true and a different count, the list is expected to be rebuilt: one Reset
            // (index -1), then one Add per new section.
            controlador.SubstituirSecoes(new[] { Secao(true), Secao(true) }, true);

            Assert.Equal(new[] { (NotifyCollectionChangedAction.Reset, -1), (NotifyCollectionChangedAction.Add, 0), (NotifyCollectionChangedAction.Add, 1) }, eventos);
            Assert.Equal(2, controlador.Secoes.Count);
        }

        [Fact]
        public void Fabrica_monta_a_faixa_do_implemento_e_a_area_de_cada_secao_que_aplicava()
        {
            var valores = new[] { new ValorSensor(new IdentidadeSensor(IdentidadeTipoAplicacao.Fertil, 1), 7) };
            // The edge runs from (0, 0) to (0, 10), so the heading is due north. The second
            // telemetry section is false, so only the first one is expected to get an area.
            var telemetria = new TelemetriaContinua(new IdentidadeTelemetriaContinua(Aplicando, SolribexEpochDateTime.Now), Sessao, new GeoEdge2D(Em(0, 0), Em(0, 10)), true,
                new[] { new TelemetriaContinuaSecao(valores, true), new TelemetriaContinuaSecao(valores, false) });
            // Section one is centred at x = -1 and is 2 m wide, giving -2..0. Section two is
            // centred at 1.5 and is 1 m wide, giving 1..2. Together they span -2..2.
            var secoes = new[]
            {
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1), new Metre(0)), new Metre(2), true),
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1.5), new Metre(0)), new Metre(1), true),
            };

            var geometria = FabricaTelemetriaContinuaGeometrica.CriarTelemetriaContinuaGeometria(telemetria, secoes);

            // Rumo norte: x positivo é leste; a faixa vai de -2 a 2 metros.
            Assert.Equal(new[] { (-2.0, 0.0), (-2.0, 10.0), (2.0, 10.0), (2.0, 0.0) }, Metros(geometria.Geometria));
            // Only the first section is marked true in the telemetry, so exactly one section
            // geometry is expected, covering -2..0.
            var secao = Assert.Single(geometria.Secoes);
            Assert.Equal(new[] { (-2.0, 0.0), (-2.0, 10.0), (0.0, 10.0), (0.0, 0.0) }, Metros(secao.Geometria));
            Assert.Same(valores, secao.Valores);
            Assert.Same(telemetria.Identidade, geometria.Identidade);
        }

        [Fact]
        public void Fabrica_emenda_na_bissetriz_quando_ha_ponto_vizinho()
        {
            // Vindo do oeste para leste e virando para o norte na origem: as bordas dos dois trechos se cruzam em (2, -2) e (-2, 2).
            var telemetria = new TelemetriaContinua(new IdentidadeTelemetriaContinua(Aplicando, SolribexEpochDateTime.Now), Sessao, new GeoEdge2D(Em(0, 0), Em(0, 10)), true,
                new[] { new TelemetriaContinuaSecao(Array.Empty<ValorSensor>(), true) })
            {
                PontoAnterior = Em(-10, 0),
            };
            // One 4 m section centred on the track gives edges at ±2 m.
            var secoes = new[] { new SessaoDeTrabalhoSecao(new PositionUtm2D(Metre.Zero, Metre.Zero), new Metre(4), true) };

            var geometria = FabricaTelemetriaContinuaGeometrica.CriarTelemetriaContinuaGeometria(telemetria, secoes);

            // The near corners move onto the bisector, at (-2, 2) and (2, -2), while the far
            // corners stay square at y = 10.
            Assert.Equal(new[] { (-2.0, 2.0), (-2.0, 10.0), (2.0, 10.0), (2.0, -2.0) }, Metros(geometria.Geometria));
        }
    }
}
