using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados
{
    /// <summary>
    /// Identidade de uma telemetriaPontual: o dispositivo aplicando e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaPontual
    {
        public IdentidadeTelemetriaPontual(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, int sequencial, SolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Sequencial = sequencial;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public int Sequencial { get; }

        public SolribexEpochDateTime Data { get; }
    }
}
