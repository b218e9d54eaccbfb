using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados
{
    /// <summary>
    /// Telemetria pontual resumida: um valor de sensor para um conjunto de posições.
    /// </summary>
    public sealed class TelemetriaPontualResumida
    {
        public TelemetriaPontualResumida(IdentidadeTelemetriaPontualResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, CoarseSolribexEpochDateTime data, IReadOnlyList<Position2D> geometria, ValorSensor valor)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Data = data;
            Geometria = geometria;
            Valor = valor;
        }

        public IdentidadeTelemetriaPontualResumida Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public CoarseSolribexEpochDateTime Data { get; }

        public IReadOnlyList<Position2D> Geometria { get; }

        public ValorSensor Valor { get; }
    }
}
