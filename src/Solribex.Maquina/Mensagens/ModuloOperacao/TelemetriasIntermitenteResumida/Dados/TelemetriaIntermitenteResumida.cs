using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados
{
    /// <summary>
    /// Telemetria intermitente resumida: um valor de sensor para um conjunto de segmentos.
    /// </summary>
    public sealed class TelemetriaIntermitenteResumida
    {
        public TelemetriaIntermitenteResumida(IdentidadeTelemetriaIntermitenteResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, CoarseSolribexEpochDateTime data, IReadOnlyList<GeoEdge2D> geometria, ValorSensor valor)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Data = data;
            Geometria = geometria;
            Valor = valor;
        }

        public IdentidadeTelemetriaIntermitenteResumida Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public CoarseSolribexEpochDateTime Data { get; }

        public IReadOnlyList<GeoEdge2D> Geometria { get; }

        public ValorSensor Valor { get; }
    }
}
