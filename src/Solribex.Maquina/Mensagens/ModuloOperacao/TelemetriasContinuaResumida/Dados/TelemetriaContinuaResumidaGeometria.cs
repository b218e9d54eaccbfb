/*
 * Summarized continuous telemetry: a polygon carrying one list of sensor values and a list of
 * per-section flags. The ItemOperacao base keeps the identity, the session and the polygon, and
 * this class adds the date, the values and the flags.
 */
using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados
{
    /// <summary>
    /// Telemetria contínua resumida: valores de sensores numa área e quais seções aplicaram.
    /// </summary>
    public sealed class TelemetriaContinuaResumidaGeometria : ItemOperacao<IdentidadeTelemetriaContinuaResumida, GeoPolygon2D>
    {
        /// <summary>
        /// Data is kept beside the identity rather than taken from it. Nothing ties the lengths of
        /// valores and secoes together, and both are stored by reference as passed.
        /// </summary>
        public TelemetriaContinuaResumidaGeometria(IdentidadeTelemetriaContinuaResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, SolribexEpochDateTime data, GeoPolygon2D geometria, IReadOnlyList<ValorSensor> valores, IReadOnlyList<bool> secoes)
            : base(identidade, identidadeSessao, geometria)
        {
            Data = data;
            Valores = valores;
            Secoes = secoes;
        }

        public SolribexEpochDateTime Data { get; }

        public IReadOnlyList<ValorSensor> Valores { get; }

        public IReadOnlyList<bool> Secoes { get; }
    }
}
