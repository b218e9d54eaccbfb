/*
 * Identity of a point telemetry: applying device, sequence number and date. Record equality covers
 * all three members. The constructor accepts any int for Sequencial, negatives included, and
 * stores null references as given; a null member then compares equal only to null.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados
{
    /// <summary>
    /// Identidade de uma telemetria pontual: o dispositivo aplicando, o sequencial e a data.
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
