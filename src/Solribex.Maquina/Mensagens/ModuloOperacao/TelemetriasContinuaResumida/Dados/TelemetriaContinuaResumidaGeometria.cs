using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados
{
    /// <summary>
    /// Telemetria contínua resumida: valores de sensores numa área e as seções que aplicaram.
    /// </summary>
    public sealed class TelemetriaContinuaResumidaGeometria
    {
        public TelemetriaContinuaResumidaGeometria(IdentidadeTelemetriaContinuaResumida identidade, IdentidadeSessaoDeTrabalho identidadeSessao, SolribexEpochDateTime data, GeoPolygon2D geometria, IReadOnlyList<ValorSensor> valores, IReadOnlyList<bool> secoes)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Data = data;
            Geometria = geometria;
            Valores = valores;
            Secoes = secoes;
        }

        public IdentidadeTelemetriaContinuaResumida Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public SolribexEpochDateTime Data { get; }

        public GeoPolygon2D Geometria { get; }

        public IReadOnlyList<ValorSensor> Valores { get; }

        public IReadOnlyList<bool> Secoes { get; }
    }
}
