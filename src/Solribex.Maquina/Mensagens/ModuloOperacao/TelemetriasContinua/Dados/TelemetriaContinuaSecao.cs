using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Valores de uma seção numa telemetria contínua e se a seção aplicava.
    /// </summary>
    public sealed class TelemetriaContinuaSecao
    {
        public TelemetriaContinuaSecao(IReadOnlyList<ValorSensor> valores, bool aplicando)
        {
            Valores = valores;
            Aplicando = aplicando;
        }

        public IReadOnlyList<ValorSensor> Valores { get; }

        public bool Aplicando { get; }
    }
}
