using System.Collections.Generic;
using System.Threading.Tasks;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.UseCase;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class BarraDeLuzTests
    {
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
            espera.Execute(null);
            Assert.False(espera.CanExecute(null));
            espera.Execute(null);
            Assert.Equal(new[] { "inicio 1" }, ordem);

            primeira.SetResult();
            await espera.Operation;
            Assert.Equal(new[] { "inicio 1", "fim 1", "inicio 2", "fim 2" }, ordem);
            Assert.True(espera.CanExecute(null));

            var segura = new TaskCompletionSource();
            int iniciadas = 0;
            var assincrono = new SynchronizedCommand(async () => { iniciadas++; await segura.Task; }, SynchronizationBehavior.Asynchronous);
            assincrono.Execute(null);
            assincrono.Execute(null);
            Assert.Equal(2, iniciadas);
            Assert.True(assincrono.CanExecute(null));
            segura.SetResult();
            await assincrono.Operation;

            var falha = new SynchronizedCommand(() => throw new System.InvalidOperationException(), SynchronizationBehavior.WaitOtherOperation);
            falha.Execute(null);
            await Assert.ThrowsAsync<System.InvalidOperationException>(() => falha.Operation);
        }

        [Fact]
        public void Legendas_dao_a_cor_do_valor()
        {
            Assert.Equal(Colors.Chocolate, new LegendaFixa(Colors.Chocolate).ObterCor(123));

            LegendWithPaint ascendente = new LegendaAscendingCustomStrategy(from: Colors.Black, to: Colors.Red, minValue: 0, maxValue: 1);
            Assert.Equal(Colors.Black, ascendente.ObterCor(-5));
            Assert.Equal(new Color(255, 128, 0, 0), ascendente.ObterCor(0.5));
            Assert.Equal(Colors.Red, ascendente.ObterCor(7));

            LegendWithPaint degraus = new LegendaExample(Colors.Blue, Colors.Green, 0, 10, 3, false);
            Assert.Equal(Colors.Blue, degraus.ObterCor(3.2));
            Assert.Equal(new Color(255, 0, 64, 128), degraus.ObterCor(3.4));
            Assert.Equal(degraus.ObterCor(4), degraus.ObterCor(6.6));
            Assert.Equal(Colors.Green, degraus.ObterCor(6.7));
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
                await Task.Yield();
                Chamadas.Add("finishing");
            }
        }

        [Fact]
        public async Task RunAsync_chama_OnRunStarting_e_depois_OnRunFinishing()
        {
            var modelo = new ModeloQueAnota();

            Assert.Equal(0, await modelo.RunAsync("tela"));
            Assert.Equal(new[] { "starting tela", "finishing" }, modelo.Chamadas);
        }
    }
}
