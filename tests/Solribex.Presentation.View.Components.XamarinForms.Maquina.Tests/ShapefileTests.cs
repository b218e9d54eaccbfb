/*
 * Reads three sample shapefiles (points, lines, polygons) from the Dados folder beside the test
 * binaries through ShapefileParser. Each test checks the raw ShapeMap (columns, attribute values,
 * coordinates, parts) and then its conversion to the matching InformacaoShape record. Those
 * records keep only the numeric columns, in five slots as floats, with null names and 0 values for
 * unused slots and no legend.
 */
using System;
using System.IO;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class ShapefileTests
    {
        static ShapeMap Ler(string nome)
        {
            // Unlike the model tests, which climb to the examples folder, the files here are
            // expected in a Dados folder under the test output directory.
            string pasta = Path.Combine(AppContext.BaseDirectory, "Dados");
            return ShapefileParser.ReadShapeFile(
                File.OpenRead(Path.Combine(pasta, nome + ".shp")),
                File.OpenRead(Path.Combine(pasta, nome + ".dbf")));
        }

        static void AssertPosicao(double latitude, double longitude, Position2D posicao)
        {
            // Latitude and longitude are compared to nine decimal places.
            Assert.Equal(latitude, posicao.Latitude.Value, 9);
            Assert.Equal(longitude, posicao.Longitude.Value, 9);
        }

        [Fact]
        public void Pontos_sao_lidos_com_atributos_e_viram_InformacaoShapePonto_das_colunas_numericas()
        {
            ShapeMap mapa = Ler("pontos");

            // The .dbf attributes come back typed: a string, a double and an integer per point.
            Assert.Equal(new[] { "NOME", "PRODUT", "TALHAO" }, mapa.Columns);
            PointShape[] pontos = mapa.Shapes.Cast<PointShape>().ToArray();
            Assert.Equal(3, pontos.Length);
            Assert.Equal(new object[] { "Armadilha 2", 58.25, 3 }, pontos[1].Values);
            AssertPosicao(-22.7046, -47.6004, pontos[1].Position);

            InformacaoShapePonto informacao = mapa.ToInformacaoShapePonto();

            // The text column NOME is dropped, so PRODUT and TALHAO move into slots 1 and 2.
            Assert.Equal(new[] { "PRODUT", "TALHAO", null, null, null }, informacao.NomesColunas);
            ShapePonto ponto = informacao.Pontos[1];
            Assert.Equal(pontos[1].Position, ponto.Ponto);
            // The numeric values become floats in the same order, and the unused slots hold 0.
            Assert.Equal(new[] { 58.25f, 3f, 0f, 0f, 0f }, new[] { ponto.Coluna1, ponto.Coluna2, ponto.Coluna3, ponto.Coluna4, ponto.Coluna5 });
            Assert.Null(informacao.Legenda);
        }

        [Fact]
        public void Linha_de_varias_partes_vira_uma_ShapeLinha_por_parte_com_os_mesmos_valores()
        {
            ShapeMap mapa = Ler("linhas");

            PolyLineShape[] formas = mapa.Shapes.Cast<PolyLineShape>().ToArray();
            // The first shape has one part and the second has two, giving three ShapeLinha records
            // in total.
            Assert.Equal(new[] { 1, 2 }, formas.Select(forma => forma.PolyLines.Count));
            GeoPolyLine2D curva = formas[1].PolyLines[1];
            Assert.Equal(3, curva.Length);
            AssertPosicao(-22.7034, -47.6010, curva[1]);

            InformacaoShapeLinha informacao = mapa.ToInformacaoShapeLinha();

            Assert.Equal(new[] { "LARGURA", "PASSADA", null, null, null }, informacao.NomesColunas);
            Assert.Equal(3, informacao.Linhas.Count);
            // The third record holds the same GeoPolyLine2D instance as the second shape's second
            // part, not a copy.
            Assert.Same(curva, informacao.Linhas[2].Linha);
            // Both parts of the second shape carry that shape's values (2.5, 2), and the first
            // record carries (6, 1).
            Assert.All(informacao.Linhas.Skip(1), linha => Assert.Equal((2.5f, 2f), (linha.Coluna1, linha.Coluna2)));
            Assert.Equal((6f, 1f), (informacao.Linhas[0].Coluna1, informacao.Linhas[0].Coluna2));
        }

        [Fact]
        public void Poligono_guarda_so_o_contorno_externo_sem_repetir_o_primeiro_vertice()
        {
            ShapeMap mapa = Ler("poligonos");

            PolygonShape[] formas = mapa.Shapes.Cast<PolygonShape>().ToArray();
            Assert.Equal(new object[] { "T-03", 14.8, 2024 }, formas[0].Values);
            GeoPolygon2D talhao = Assert.Single(formas[0].Polygons);
            // Four vertices: the closing vertex that repeats the first is not kept, and only the
            // outer ring is stored.
            Assert.Equal(4, talhao.Count());
            // A position inside the inner ring still counts as inside, since the hole was not
            // read.
            Assert.True(talhao.IsAt(new Position2D(new ArcDegree(-22.7050), new ArcDegree(-47.6010))), "o furo é ignorado");
            Assert.Equal(3, Assert.Single(formas[1].Polygons).Count());

            InformacaoShapePoligono informacao = mapa.ToInformacaoShapePoligono();

            Assert.Equal(new[] { "AREA", "SAFRA", null, null, null }, informacao.NomesColunas);
            // One ShapePoligono per polygon, in file order, each holding the shape's polygon.
            Assert.Equal(new[] { talhao, formas[1].Polygons[0] }, informacao.Poligonos.Select(poligono => poligono.Poligono));
            Assert.Equal((3.2f, 2025f), (informacao.Poligonos[1].Coluna1, informacao.Poligonos[1].Coluna2));
        }
    }
}
