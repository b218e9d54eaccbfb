using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Área coberta por uma seção num trecho de telemetria contínua, com os valores da seção.
    /// </summary>
    public sealed class TelemetriaContinuaGeometriaSecao
    {
        public TelemetriaContinuaGeometriaSecao(GeoPolygon2D geometria, IReadOnlyList<ValorSensor> valores)
        {
            Geometria = geometria;
            Valores = valores;
        }

        public GeoPolygon2D Geometria { get; }

        public IReadOnlyList<ValorSensor> Valores { get; }
    }
}
