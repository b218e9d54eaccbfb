/*
 * Summarized pontual telemetry: one sensor value shared by a list of positions. The list is the
 * ItemOperacao geometry, and a coarse date is kept beside the identity.
 */
using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados
{
    /// <summary>
    /// Telemetria pontual resumida: um valor de sensor para um conjunto de posições.
    /// </summary>
    public sealed class TelemetriaPontualResumida : ItemOperacao<IdentidadeTelemetriaPontualResumida, IReadOnlyList<Position2D>>
    {
        /// <summary>
        /// The position list is stored by reference, and an empty list is accepted.
        /// </summary>
        public TelemetriaPontualResumida(IdentidadeTelemetriaPontualResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, CoarseSolribexEpochDateTime data, IReadOnlyList<Position2D> geometria, ValorSensor valor)
            : base(identidade, identidadeSessao, geometria)
        {
            Data = data;
            Valor = valor;
        }

        public CoarseSolribexEpochDateTime Data { get; }

        public ValorSensor Valor { get; }
    }
}
