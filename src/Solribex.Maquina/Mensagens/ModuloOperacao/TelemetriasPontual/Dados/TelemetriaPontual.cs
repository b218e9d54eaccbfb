using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados
{
    /// <summary>
    /// Telemetria pontual: um valor de sensor numa posição.
    /// </summary>
    public sealed class TelemetriaPontual
    {
        public TelemetriaPontual(IdentidadeTelemetriaPontual identidade, IdentidadeSessaoDeTrabalho identidadeSessao, Position2D geometria, ValorSensor valor)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Geometria = geometria;
            Valor = valor;
        }

        public IdentidadeTelemetriaPontual Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public Position2D Geometria { get; }

        public ValorSensor Valor { get; }
    }
}
