using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados
{
    /// <summary>
    /// Telemetria intermitente: um valor de sensor ao longo de um segmento.
    /// </summary>
    public sealed class TelemetriaIntermitente
    {
        public TelemetriaIntermitente(IdentidadeTelemetriaIntermitente identidade, IdentidadeSessaoDeTrabalho identidadeSessao, GeoEdge2D geometria, ValorSensor valor)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Geometria = geometria;
            Valor = valor;
        }

        public IdentidadeTelemetriaIntermitente Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public GeoEdge2D Geometria { get; }

        public ValorSensor Valor { get; }
    }
}
