/*
 * Keys one alarm occurrence by dispositivo aplicando, alarm and date. Record equality compares all
 * three, so the same alarm on the same device at an equal Data is one identity. Both the device
 * key and IdentidadeAlarme carry a tipo de aplicação, which the constructor stores as given.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados
{
    /// <summary>
    /// Identidade de um apontamento de alarme: o dispositivo aplicando, o alarme e a data.
    /// </summary>
    public sealed record IdentidadeApontamentoAlarme
    {
        public IdentidadeApontamentoAlarme(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, IdentidadeAlarme identidadeAlarme, CoarseSolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            IdentidadeAlarme = identidadeAlarme;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public IdentidadeAlarme IdentidadeAlarme { get; }

        public CoarseSolribexEpochDateTime Data { get; }
    }
}
