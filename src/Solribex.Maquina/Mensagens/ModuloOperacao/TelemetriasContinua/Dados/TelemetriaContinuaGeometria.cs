using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Telemetria contínua com geometria: a faixa coberta pelo implemento no trecho e a área de cada seção que aplicava.
    /// </summary>
    public sealed class TelemetriaContinuaGeometria : ItemOperacao<IdentidadeTelemetriaContinua, GeoPolygon2D>
    {
        public TelemetriaContinuaGeometria(IdentidadeTelemetriaContinua identidade, IdentidadeSessaoDeTrabalho identidadeSessao, GeoPolygon2D geometria, IReadOnlyList<TelemetriaContinuaGeometriaSecao> secoes)
            : base(identidade, identidadeSessao, geometria)
        {
            Secoes = secoes;
        }

        public IReadOnlyList<TelemetriaContinuaGeometriaSecao> Secoes { get; }
    }
}
