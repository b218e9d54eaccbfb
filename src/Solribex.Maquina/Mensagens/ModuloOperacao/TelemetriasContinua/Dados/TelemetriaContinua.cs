using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Telemetria contínua: o trecho percorrido, se o dispositivo trabalhava e os valores de cada seção. Os pontos vizinhos do trecho (Position2D.Zero quando não há) ajustam as emendas da geometria.
    /// </summary>
    public sealed class TelemetriaContinua
    {
        public TelemetriaContinua(IdentidadeTelemetriaContinua identidade, IdentidadeSessaoDeTrabalho identidadeSessao, GeoEdge2D geometria, bool trabalhando, IReadOnlyList<TelemetriaContinuaSecao> secoes)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Geometria = geometria;
            Trabalhando = trabalhando;
            Secoes = secoes;
        }

        public IdentidadeTelemetriaContinua Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public GeoEdge2D Geometria { get; }

        public bool Trabalhando { get; }

        public IReadOnlyList<TelemetriaContinuaSecao> Secoes { get; }

        /// <summary>
        /// Ponto antes do início do trecho (Position2D.Zero quando não há).
        /// </summary>
        public Position2D PontoAnterior { get; set; } = Position2D.Zero;

        /// <summary>
        /// Ponto depois do fim do trecho (Position2D.Zero quando não há).
        /// </summary>
        public Position2D PontoPosterior { get; set; } = Position2D.Zero;
    }
}
