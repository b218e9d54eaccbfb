/*
 * Intermittent telemetry: a single sensor value tied to one GeoEdge2D segment. The ItemOperacao
 * base holds the identity, the session and the segment, and this class adds only the value.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados
{
    /// <summary>
    /// Telemetria intermitente: um valor de sensor ao longo de um segmento.
    /// </summary>
    public sealed class TelemetriaIntermitente : ItemOperacao<IdentidadeTelemetriaIntermitente, GeoEdge2D>
    {
        /// <summary>
        /// valor is stored without a check, so null is kept as given.
        /// </summary>
        public TelemetriaIntermitente(IdentidadeTelemetriaIntermitente identidade, IdentidadeSessaoDeTrabalho identidadeSessao, GeoEdge2D geometria, ValorSensor valor)
            : base(identidade, identidadeSessao, geometria)
        {
            Valor = valor;
        }

        public ValorSensor Valor { get; }
    }
}
