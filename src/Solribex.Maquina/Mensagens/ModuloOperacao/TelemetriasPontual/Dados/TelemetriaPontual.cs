/*
 * Pontual telemetry: a single sensor value at one Position2D. The base class holds the identity,
 * the session and the position.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados
{
    /// <summary>
    /// Telemetria pontual: um valor de sensor numa posição.
    /// </summary>
    public sealed class TelemetriaPontual : ItemOperacao<IdentidadeTelemetriaPontual, Position2D>
    {
        /// <summary>
        /// valor is stored without a check, so null is kept as given.
        /// </summary>
        public TelemetriaPontual(IdentidadeTelemetriaPontual identidade, IdentidadeSessaoDeTrabalho identidadeSessao, Position2D geometria, ValorSensor valor)
            : base(identidade, identidadeSessao, geometria)
        {
            Valor = valor;
        }

        public ValorSensor Valor { get; }
    }
}
