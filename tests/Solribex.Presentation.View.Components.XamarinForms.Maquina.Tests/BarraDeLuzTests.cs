/*
 * Checks the light-bar guidance end to end: how GeoPolyLine2DNavegable picks the edge and the
 * signed distance, how BarraDeLuz lights its circles, what the presentation model's buttons do to
 * the vehicle, line and map, how SynchronizedCommand orders its executions, the legends' colours,
 * and the call order of PresentationModelBase.RunAsync. Every point is written as UTM metres in
 * one zone and converted to geographic, so the expected numbers read as metres. Button presses go
 * through Pressionar, which awaits the command's Operation, so each assertion sees the finished
 * work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Numerics;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.UseCase;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class BarraDeLuzTests
    {
        /// <summary>
        /// Ponto and AssertUtm both use this zone, so a point built from metres converts back to
        /// the same metres.
        /// </summary>
        static readonly UtmZone Zona = UtmZone.FromPosition(Position2D.Zero);

        static Position2D Ponto(double x, double y) => new PositionUtm2D(new Metre(x), new Metre(y)).ToGcs(Zona);

        static StatusDispositivoTrabalhando Status(double x, double y) => new StatusDispositivoTrabalhando(new StatusSensorPosicao(
            CoarseSolribexEpochDateTime.Now, Ponto(x, y), ArcDegree.Zero, Metre.Zero, KilometrePerHour.Zero,
            StatusSensorPosicao.QualidadeSensorPosicao.Single, ArcDegree.Zero, 5, 0));

        static void AssertUtm(double x, double y, Position2D posicao)
        {
            var utm = posicao.ToUtm(Zona);
            // The 0.01 m tolerance absorbs the error of the round trip between geographic and UTM.
            Assert.Equal(x, utm.X.Value, 0.01);
            Assert.Equal(y, utm.Y.Value, 0.01);
        }

        static void AssertAresta(double x1, double y1, double x2, double y2, GeoEdge2D? aresta)
        {
            Assert.True(aresta.HasValue);
            AssertUtm(x1, y1, aresta.Value.StartPoint);
            AssertUtm(x2, y2, aresta.Value.EndPoint);
        }

        /// <summary>Circles lit, as "-n" (n on the left), "+n" (n on the right) or "0" (only the middle).</summary>
        static string Acesos(BarraDeLuz barra)
        {
            var c = barra.CirculosAcesos;
            // Circles 0 to 9 are the left side, 10 is the middle and 11 to 20 are the right side.
            int esquerda = c.Take(10).Count(a => a), direita = c.Skip(11).Count(a => a);
            Assert.True(esquerda == 0 || direita == 0);
            // The middle circle must be lit exactly when neither side is.
            Assert.Equal(esquerda + direita == 0, c[10]);
            return esquerda > 0 ? "-" + esquerda : direita > 0 ? "+" + direita : "0";
        }

        /// <summary>Presses the button of a command, as a page does, and waits for it to end.</summary>
        static async Task Pressionar(ICommand comando)
        {
            Assert.True(comando.CanExecute(null));
            comando.Execute(null);
            // Awaiting Operation waits for the method to end and rethrows any failure it kept.
            await ((SynchronizedCommand)comando).Operation;
        }

        static async Task<ModeloApresentacaoBarraDeLuz> ModeloComVeiculoELinha()
        {
            var modelo = new ModeloApresentacaoBarraDeLuz();
            await Pressionar(modelo.BtnAddVehicle);
            await Pressionar(modelo.BtnAssignLine);
            return modelo;
        }

        [Fact]
        public void BarraDeLuzUI_segue_o_veiculo_ao_longo_da_linha()
        {
            var veiculo = new DispositivoTrabalhando(new IdentidadeDispositivo(new UInt24(1)), Status(-40, 2), null);
            var linha = new GeoPolyLine2D(new[] { Ponto(-30, 10), Ponto(-20, 10), Ponto(-10, 0), Ponto(0, 0), Ponto(10, 10) });
            var ui = new BarraDeLuzUI();

            ui.SelectedVehicle = veiculo;
            ui.LineToFollow = new GeoPolyLine2DNavegable(linha);
            // At (-40, 2) the first edge is 12.8 m away and the second is 21.5 m away, so the
            // first edge wins. The vehicle is 8 m south of an eastward edge, which is to its
            // right, so the bar shows +8.
            AssertAresta(-30, 10, -20, 10, ui.CurrentEdgeToFollow);
            Assert.Equal("+8", Acesos(ui.BarraDeLuz));

            veiculo.Status = Status(-25, 12.1);
            AssertAresta(-30, 10, -20, 10, ui.CurrentEdgeToFollow);
            // The point is 2.1 m north of the eastward edge, which is to its left, so the distance
            // is negative and two circles light on the left.
            Assert.Equal(-2.1, ui.LineToFollow.DistanceToCross.Value, 0.02);
            Assert.Equal("-2", Acesos(ui.BarraDeLuz));

            veiculo.Status = Status(-4, -3);
            AssertAresta(-10, 0, 0, 0, ui.CurrentEdgeToFollow);
            // From (-4, -3) the edge (-10,0)-(0,0) is 3 m away and the next edge is 5 m away at
            // its start point. The point lies south, to the right, so the bar shows +3.
            Assert.Equal("+3", Acesos(ui.BarraDeLuz));

            // Once no vehicle is selected, its status changes no longer move the edge or the bar.
            ui.SelectedVehicle = null;
            veiculo.Status = Status(-25, 10);
            AssertAresta(-10, 0, 0, 0, ui.CurrentEdgeToFollow);
            Assert.Equal("+3", Acesos(ui.BarraDeLuz));
        }

        [Fact]
        public async Task Adicionar_veiculo_e_atribuir_linha()
        {
            var modelo = new ModeloApresentacaoBarraDeLuz();
            await Pressionar(modelo.BtnAssignLine);
            // Assigning a line before any vehicle exists leaves LineToFollow null.
            Assert.Null(modelo.LineToFollow);

            await Pressionar(modelo.BtnAddVehicle);
            var linha = Assert.Single(modelo.ColecaoDeInformacaoShapeLinhaMutable).Linhas[0].Linha;
            Assert.Equal(7, linha.Length);
            AssertUtm(-30, 10, linha[0]);
            AssertUtm(30, 10, linha[6]);
            var veiculo = Assert.Single(modelo.Veiculos);
            Assert.Single(modelo.Implements);
            Assert.Same(veiculo, modelo.SelectedVehicle);
            AssertUtm(-40, 2, veiculo.Status.StatusSensorPosicao.Posicao);

            var colecao = modelo.ColecaoDeInformacaoShapeLinhaMutable;
            await Pressionar(modelo.BtnAddVehicle);
            // A second press of add vehicle keeps the same map collection and still holds one
            // vehicle and one implement.
            Assert.Same(colecao, modelo.ColecaoDeInformacaoShapeLinhaMutable);
            Assert.Single(modelo.Veiculos);
            Assert.Single(modelo.Implements);

            await Pressionar(modelo.BtnAssignLine);
            modelo.LineToFollow.UpdatePostion(Ponto(15, 8));
            // From (15, 8) the edge (10,10)-(20,0) is about 2.1 m away, nearer than any other
            // edge.
            AssertAresta(10, 10, 20, 0, modelo.LineToFollow.Aresta);
        }

        [Fact]
        public async Task Mover_o_veiculo_para_frente_e_para_tras_no_rumo()
        {
            var modelo = await ModeloComVeiculoELinha();

            await Pressionar(modelo.BtnMoveVehicleUp);
            await Pressionar(modelo.BtnMoveVehicleUp);
            // With heading 0 each up press moves the vehicle 1 m north: 2 to 3 to 4, then down
            // brings it back to 3.
            AssertUtm(-40, 4, modelo.SelectedVehicle.Status.StatusSensorPosicao.Posicao);
            await Pressionar(modelo.BtnMoveVehicleDown);
            AssertUtm(-40, 3, modelo.SelectedVehicle.Status.StatusSensorPosicao.Posicao);
            Assert.Equal(0, modelo.SelectedVehicle.Status.StatusSensorPosicao.Heading.Value);
        }

        [Fact]
        public async Task Virar_o_veiculo_muda_o_rumo_e_o_proximo_passo()
        {
            var modelo = await ModeloComVeiculoELinha();

            // Thirty right turns reach 90 degrees, so each press turns 3 degrees. The position
            // stays the same and the next up step goes 1 m east.
            for (int i = 0; i < 30; i++)
                await Pressionar(modelo.BtnTurnVehicleRight);
            var status = modelo.SelectedVehicle.Status.StatusSensorPosicao;
            Assert.Equal(90, status.Heading.Value, 6);
            AssertUtm(-40, 2, status.Posicao);
            await Pressionar(modelo.BtnMoveVehicleUp);
            AssertUtm(-39, 2, modelo.SelectedVehicle.Status.StatusSensorPosicao.Posicao);

            await Pressionar(modelo.BtnTurnVehicleLeft);
            Assert.Equal(87, modelo.SelectedVehicle.Status.StatusSensorPosicao.Heading.Value, 6);
        }

        [Fact]
        public async Task Inverter_a_linha_vira_a_aresta_e_troca_o_lado()
        {
            var vazio = new ModeloApresentacaoBarraDeLuz();
            // Reversing a model that has no line must not throw.
            await Pressionar(vazio.BtnChangeDireccionLineToFollow);

            var modelo = await ModeloComVeiculoELinha();
            var linha = modelo.LineToFollow;
            linha.UpdatePostion(Ponto(-25, 7));
            // (-25, 7) is 3 m south of the eastward first edge, so the distance is +3. After the
            // reversal the edge points west and the same point is on the left, giving -3.
            Assert.Equal(3, linha.DistanceToCross.Value, 0.02);

            await Pressionar(modelo.BtnChangeDireccionLineToFollow);
            AssertAresta(-20, 10, -30, 10, linha.Aresta);
            Assert.Equal(-3, linha.DistanceToCross.Value, 0.02);

            await Pressionar(modelo.BtnChangeDireccionLineToFollow);
            AssertAresta(-30, 10, -20, 10, linha.Aresta);
            Assert.Equal(3, linha.DistanceToCross.Value, 0.02);
        }

        [Fact]
        public async Task A_aresta_atual_entra_como_segunda_linha_do_mapa()
        {
            var modelo = new ModeloApresentacaoBarraDeLuz();
            var primeira = new GeoEdge2D(Ponto(-30, 10), Ponto(-20, 10));
            modelo.CurrentEdgeToFollow = primeira;
            // Before the first vehicle is added there is no map line collection, so the current
            // edge has nowhere to go.
            Assert.Null(modelo.ColecaoDeInformacaoShapeLinhaMutable);

            await Pressionar(modelo.BtnAddVehicle);
            var colecao = modelo.ColecaoDeInformacaoShapeLinhaMutable;
            var segunda = new GeoEdge2D(Ponto(-10, 0), Ponto(0, 0));
            modelo.CurrentEdgeToFollow = segunda;
            // The current edge takes the second entry and replaces it on each change; the first
            // entry stays the 7-point line.
            Assert.Equal(2, colecao.Count);
            Assert.Equal(new[] { segunda.StartPoint, segunda.EndPoint }, colecao[1].Linhas[0].Linha.Points);

            modelo.CurrentEdgeToFollow = primeira;
            Assert.Equal(2, colecao.Count);
            Assert.Equal(new[] { primeira.StartPoint, primeira.EndPoint }, colecao[1].Linhas[0].Linha.Points);
            Assert.Equal(7, colecao[0].Linhas[0].Linha.Length);
        }

        [Fact]
        public void Distancia_a_cruzar_dos_dois_lados_da_linha()
        {
            var linha = new GeoPolyLine2DNavegable(new GeoPolyLine2D(new[] { Ponto(0, 0), Ponto(10, 0), Ponto(10, 10) }));
            Assert.Null(linha.Aresta);

            // The edges are (0,0)-(10,0) and then (10,0)-(10,10). (4, -2.5) is south of the
            // eastward edge, which is to the right, so the distance is +2.5.
            linha.UpdatePostion(Ponto(4, -2.5));
            AssertAresta(0, 0, 10, 0, linha.Aresta);
            Assert.Equal(2.5, linha.DistanceToCross.Value, 0.02);

            linha.UpdatePostion(Ponto(4, 1.5));
            Assert.Equal(-1.5, linha.DistanceToCross.Value, 0.02);

            // (11, 7) is 7.07 m from the first edge and 1 m from the northward second edge. East
            // of a northward edge is to the right, so the distance is +1.
            linha.UpdatePostion(Ponto(11, 7));
            AssertAresta(10, 0, 10, 10, linha.Aresta);
            Assert.Equal(1, linha.DistanceToCross.Value, 0.02);

            // Reversed, the edges are taken from the last and each is flipped: (10,10)-(10,0),
            // then (10,0)-(0,0). (4, 1.5) is north of the westward edge, which is to the right, so
            // the distance is +1.5.
            linha.ChangeReversedDirection();
            linha.UpdatePostion(Ponto(4, 1.5));
            AssertAresta(10, 0, 0, 0, linha.Aresta);
            Assert.Equal(1.5, linha.DistanceToCross.Value, 0.02);

            // A one-point line has no edges, so the edge stays null and the distance stays zero.
            var semArestas = new GeoPolyLine2DNavegable(new GeoPolyLine2D(new[] { Ponto(0, 0) }));
            semArestas.UpdatePostion(Ponto(1, 1));
            Assert.Null(semArestas.Aresta);
            Assert.Equal(0, semArestas.DistanceToCross.Value);
        }

        [Fact]
        public void Circulos_acesos_para_cada_distancia()
        {
            var barra = new BarraDeLuz(new SkiaSinglePrecisionScreenFactory());
            Assert.Equal(21, barra.CirculosAcesos.Count);
            Assert.Equal("0", Acesos(barra));

            var mudancas = new List<string>();
            barra.PropertyChanged += (_, e) => mudancas.Add(e.PropertyName);
            // 2.6 lights 3 circles, -4.2 lights 4 and -0.5 lights 1, while -0.49 and 0.4 light
            // none. 55 stops at the 10 circles of a side, and NaN lights only the middle.
            foreach (var (metros, esperado) in new[] { (0.4, "0"), (-0.5, "-1"), (2.6, "+3"), (-4.2, "-4"), (55, "+10"), (double.NaN, "0"), (-0.49, "0") })
            {
                barra.SetCirclesVisibilityAccordingToDistance(new Metre(metros));
                Assert.Equal(esperado, Acesos(barra));
            }
            // Only 5 of the 7 distances change the lit pattern: 0.4 leaves the starting "0" in
            // place, and -0.49 follows NaN's "0".
            Assert.Equal(5, mudancas.Count);
        }

        [Fact]
        public void Perspectiva_so_no_modo_de_navegacao()
        {
            var modelo = new ModeloApresentacaoBarraDeLuz();
            // Perspective stays off unless navigation mode is on.
            modelo.PerspectiveMode = true;
            Assert.False(modelo.PerspectiveMode);

            modelo.NavigationMode = true;
            modelo.PerspectiveMode = true;
            Assert.True(modelo.PerspectiveMode);
        }

        [Fact]
        public async Task SynchronizedCommand_que_espera_roda_uma_execucao_por_vez_e_o_assincrono_nao_espera()
        {
            var primeira = new TaskCompletionSource();
            var ordem = new List<string>();
            int chamadas = 0;
            var espera = new SynchronizedCommand(async () =>
            {
                int n = ++chamadas;
                ordem.Add("inicio " + n);
                if (n == 1)
                    await primeira.Task;
                ordem.Add("fim " + n);
            }, SynchronizationBehavior.WaitOtherOperation, true);

            Assert.True(espera.CanExecute(null));
            // The first execution blocks on primeira. Because disableWhileRunning is set,
            // CanExecute turns false at once.
            espera.Execute(null);
            Assert.False(espera.CanExecute(null));
            espera.Execute(null);
            // The second execution waits on the gate and has not started yet.
            Assert.Equal(new[] { "inicio 1" }, ordem);

            primeira.SetResult();
            // Operation is the second execution's task, and that execution runs only after the
            // first, so awaiting it covers both.
            await espera.Operation;
            Assert.Equal(new[] { "inicio 1", "fim 1", "inicio 2", "fim 2" }, ordem);
            Assert.True(espera.CanExecute(null));

            var segura = new TaskCompletionSource();
            int iniciadas = 0;
            var assincrono = new SynchronizedCommand(async () => { iniciadas++; await segura.Task; }, SynchronizationBehavior.Asynchronous);
            assincrono.Execute(null);
            assincrono.Execute(null);
            // Asynchronous executions start at once, side by side, and CanExecute stays true
            // because disableWhileRunning defaults to false.
            Assert.Equal(2, iniciadas);
            Assert.True(assincrono.CanExecute(null));
            segura.SetResult();
            await assincrono.Operation;

            var falha = new SynchronizedCommand(() => throw new System.InvalidOperationException(), SynchronizationBehavior.WaitOtherOperation);
            falha.Execute(null);
            // RunAsync is async, so the exception lands in Operation and does not escape Execute.
            await Assert.ThrowsAsync<System.InvalidOperationException>(() => falha.Operation);
        }

        [Fact]
        public void Legendas_dao_a_cor_do_valor()
        {
            Assert.Equal(Colors.Chocolate, new LegendaFixa(Colors.Chocolate).ObterCor(123));

            LegendWithPaint ascendente = new LegendaAscendingCustomStrategy(from: Colors.Black, to: Colors.Red, minValue: 0, maxValue: 1);
            Assert.Equal(Colors.Black, ascendente.ObterCor(-5));
            // -5 and 7 clamp to the end colours, and 0.5 gives the colour halfway from black to
            // red.
            Assert.Equal(new Color(255, 128, 0, 0), ascendente.ObterCor(0.5));
            Assert.Equal(Colors.Red, ascendente.ObterCor(7));

            // With 3 steps over 0 to 10 the step is floor(fraction × 3), capped at 2, and the
            // colour fraction is step / 2.
            LegendWithPaint degraus = new LegendaExample(Colors.Blue, Colors.Green, 0, 10, 3, false);
            // For 3.2, 0.32 × 3 = 0.96, which is step 0, the first colour. For 3.4, 1.02 is step
            // 1, the midpoint.
            Assert.Equal(Colors.Blue, degraus.ObterCor(3.2));
            Assert.Equal(new Color(255, 0, 64, 128), degraus.ObterCor(3.4));
            // 4 and 6.6 give 1.2 and 1.98, both step 1, so they share a colour. 6.7 gives 2.01,
            // which is step 2.
            Assert.Equal(degraus.ObterCor(4), degraus.ObterCor(6.6));
            Assert.Equal(Colors.Green, degraus.ObterCor(6.7));
            // Descending swaps the colours, so 10, capped to the last step, takes Blue.
            Assert.Equal(Colors.Blue, new LegendaExample(Colors.Blue, Colors.Green, 0, 10, 3, true).ObterCor(10));
        }

        sealed class ModeloQueAnota : PresentationModelBase<string, int>
        {
            public readonly List<string> Chamadas = new();

            protected override Task OnRunStarting(string input)
            {
                Chamadas.Add("starting " + input);
                return Task.CompletedTask;
            }

            protected override async Task OnRunFinishing()
            {
                // Yielding makes OnRunFinishing finish later, which checks that RunAsync awaits it
                // before returning.
                await Task.Yield();
                Chamadas.Add("finishing");
            }
        }

        [Fact]
        public async Task RunAsync_chama_OnRunStarting_e_depois_OnRunFinishing()
        {
            var modelo = new ModeloQueAnota();

            // The model gives no result of its own, so RunAsync returns default(int), which is 0.
            Assert.Equal(0, await modelo.RunAsync("tela"));
            Assert.Equal(new[] { "starting tela", "finishing" }, modelo.Chamadas);
        }
    }
}
