/*
 * Record that keys a work session by the applying device and its coarse start time, so two
 * sessions with the same device and start compare equal.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados
{
    /// <summary>
    /// Identidade de uma sessão de trabalho: o dispositivo aplicando e o início.
    /// </summary>
    public sealed record IdentidadeSessaoDeTrabalho
    {
        /// <summary>
        /// Both values are stored unchecked, and null is accepted.
        /// </summary>
        public IdentidadeSessaoDeTrabalho(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, CoarseSolribexEpochDateTime inicio)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Inicio = inicio;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public CoarseSolribexEpochDateTime Inicio { get; }
    }
}
