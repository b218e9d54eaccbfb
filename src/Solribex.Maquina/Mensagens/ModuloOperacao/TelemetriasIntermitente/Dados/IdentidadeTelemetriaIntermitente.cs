using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados
{
    /// <summary>
    /// Identidade de uma telemetriaIntermitente: o dispositivo aplicando e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaIntermitente
    {
        public IdentidadeTelemetriaIntermitente(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, int sequencial, SolribexEpochDateTime data)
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
