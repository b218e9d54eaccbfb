/*
 * Summarized intermittent telemetry: one sensor value shared by a list of segments. The list goes
 * to ItemOperacao as the geometry, and a coarse date is stored beside the identity.
 */
using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados
{
    /// <summary>
    /// Telemetria intermitente resumida: um valor de sensor para um conjunto de segmentos.
    /// </summary>
    public sealed class TelemetriaIntermitenteResumida : ItemOperacao<IdentidadeTelemetriaIntermitenteResumida, IReadOnlyList<GeoEdge2D>>
    {
        /// <summary>
        /// The segment list is kept by reference, so later changes the caller makes to it show
        /// through this object.
        /// </summary>
        public TelemetriaIntermitenteResumida(IdentidadeTelemetriaIntermitenteResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, CoarseSolribexEpochDateTime data, IReadOnlyList<GeoEdge2D> geometria, ValorSensor valor)
            : base(identidade, identidadeSessao, geometria)
        {
            Data = data;
            Valor = valor;
        }

        public CoarseSolribexEpochDateTime Data { get; }

        public ValorSensor Valor { get; }
    }
}
