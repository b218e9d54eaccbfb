using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    /// <summary>
    /// Monta a geometria de uma telemetria contínua: a área que cada seção do implemento cobriu ao percorrer o trecho.
    /// </summary>
    public static class FabricaTelemetriaContinuaGeometrica
    {
        /// <summary>
        /// Menor cosseno aceito entre a emenda e a normal do trecho; curvas mais fechadas não alongam mais a emenda.
        /// </summary>
        const double CossenoMinimo = 0.25;

        /// <summary>
        /// Cria a geometria da <paramref name="telemetria"/> para as <paramref name="secoes"/> do implemento. Cada seção cobre, à direita (x positivo)
        /// ou à esquerda do trecho, a faixa de <c>x - largura/2</c> a <c>x + largura/2</c>, deslocada de <c>y</c> ao longo do trecho. Nas pontas com
        /// ponto vizinho (PontoAnterior, PontoPosterior) a faixa é cortada na bissetriz das duas direções, para emendar com os trechos vizinhos
        /// sem buraco nem sobreposição. Só as seções que aplicavam (e só se o dispositivo trabalhava) entram em <see cref="TelemetriaContinuaGeometria.Secoes"/>.
        /// </summary>
        public static TelemetriaContinuaGeometria CriarTelemetriaContinuaGeometria(TelemetriaContinua telemetria, SessaoDeTrabalhoSecao[] secoes)
        {
            UtmZone zona = UtmZone.FromPosition(telemetria.Geometria.StartPoint);
            (double X, double Y) inicio = Metrico(telemetria.Geometria.StartPoint, zona);
            (double X, double Y) fim = Metrico(telemetria.Geometria.EndPoint, zona);
            (double X, double Y) direcao = Unitario(fim.X - inicio.X, fim.Y - inicio.Y);
            (double X, double Y) emendaInicio = Emenda(direcao, telemetria.PontoAnterior, inicio, true, zona);
            (double X, double Y) emendaFim = Emenda(direcao, telemetria.PontoPosterior, fim, false, zona);

            GeoPolygon2D Faixa(double esquerda, double direita, double avanco)
            {
                (double X, double Y) Canto((double X, double Y) ponto, (double X, double Y) emenda, double lateral) =>
                    (ponto.X + emenda.X * lateral + direcao.X * avanco, ponto.Y + emenda.Y * lateral + direcao.Y * avanco);

                return new GeoPolygon2D(new[]
                {
                    Canto(inicio, emendaInicio, esquerda), Canto(fim, emendaFim, esquerda), Canto(fim, emendaFim, direita), Canto(inicio, emendaInicio, direita)
                }.Select(c => new PositionUtm2D(new Metre(c.X), new Metre(c.Y)).ToGcs(zona)).ToArray());
            }

            var geometriasSecoes = new List<TelemetriaContinuaGeometriaSecao>();
            double esquerdaTotal = double.MaxValue, direitaTotal = double.MinValue, avancoTotal = 0;
            for (int i = 0; i < secoes.Length; i++)
            {
                Point2D posicao = secoes[i].Posicao.ToMetrePoint();
                double meiaLargura = secoes[i].Largura.Value / 2;
                esquerdaTotal = Math.Min(esquerdaTotal, posicao.X - meiaLargura);
                direitaTotal = Math.Max(direitaTotal, posicao.X + meiaLargura);
                avancoTotal += posicao.Y / secoes.Length;

                if (telemetria.Trabalhando && i < telemetria.Secoes.Count && telemetria.Secoes[i].Aplicando)
                    geometriasSecoes.Add(new TelemetriaContinuaGeometriaSecao(Faixa(posicao.X - meiaLargura, posicao.X + meiaLargura, posicao.Y), telemetria.Secoes[i].Valores));
            }

            return new TelemetriaContinuaGeometria(telemetria.Identidade, telemetria.IdentidadeSessao, Faixa(esquerdaTotal, direitaTotal, avancoTotal), geometriasSecoes);
        }

        static (double X, double Y) Metrico(Position2D posicao, UtmZone zona)
        {
            Point2D ponto = posicao.ToUtm(zona).ToMetrePoint();
            return (ponto.X, ponto.Y);
        }

        static (double X, double Y) Unitario(double x, double y)
        {
            double norma = Math.Sqrt(x * x + y * y);
            return norma == 0 ? (0, 0) : (x / norma, y / norma);
        }

        /// <summary>
        /// Vetor que leva um ponto do trecho, na ponta dada, a um metro lateral à direita: a normal do trecho ou, havendo vizinho, a normal da
        /// bissetriz alongada para manter a largura (miter).
        /// </summary>
        static (double X, double Y) Emenda((double X, double Y) direcao, Position2D vizinho, (double X, double Y) ponta, bool antes, UtmZone zona)
        {
            (double X, double Y) normal = (direcao.Y, -direcao.X);
            if (vizinho.Equals(Position2D.Zero))
                return normal;

            (double X, double Y) outro = Metrico(vizinho, zona);
            (double X, double Y) direcaoVizinha = antes ? Unitario(ponta.X - outro.X, ponta.Y - outro.Y) : Unitario(outro.X - ponta.X, outro.Y - ponta.Y);
            (double X, double Y) bissetriz = Unitario(direcao.X + direcaoVizinha.X, direcao.Y + direcaoVizinha.Y);
            if (bissetriz == (0, 0))
                return normal;

            (double X, double Y) normalBissetriz = (bissetriz.Y, -bissetriz.X);
            double escala = 1 / Math.Max(normalBissetriz.X * normal.X + normalBissetriz.Y * normal.Y, CossenoMinimo);
            return (normalBissetriz.X * escala, normalBissetriz.Y * escala);
        }
    }
}
