using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Telemetria contínua: o trecho percorrido, se o dispositivo trabalhava e os valores de cada seção. Os pontos vizinhos do trecho ajustam as emendas da geometria.
    /// </summary>
    public sealed class TelemetriaContinua : ItemOperacao<IdentidadeTelemetriaContinua, GeoEdge2D>
    {
        public TelemetriaContinua(IdentidadeTelemetriaContinua identidade, IdentidadeSessaoDeTrabalho identidadeSessao, GeoEdge2D geometria, bool trabalhando, IReadOnlyList<TelemetriaContinuaSecao> secoes)
            : base(identidade, identidadeSessao, geometria)
        {
            Trabalhando = trabalhando;
            Secoes = secoes;
        }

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
