using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Mathematics.Infraestrutura.Shapefile
{
    /// <summary>
    /// Converte um <see cref="ShapeMap"/> nas informações de shape do mapa da máquina. As cinco colunas dos itens são
    /// as cinco primeiras colunas numéricas do mapa (as de texto não se pintam); a legenda fica a cargo de quem chama.
    /// </summary>
    public static class ShapeMapExtensions
    {
        /// <summary>Um <see cref="ShapePonto"/> por <see cref="PointShape"/>.</summary>
        public static InformacaoShapePonto ToInformacaoShapePonto(this ShapeMap shapeMap)
        {
            int[] colunas = ColunasNumericas(shapeMap);
            string[] nomes = Nomes(shapeMap, colunas);
            IEnumerable<ShapePonto> pontos = shapeMap.Shapes.OfType<PointShape>()
                .Select(shape => Criar(shape, colunas, v => new ShapePonto(shape.Position, v[0], v[1], v[2], v[3], v[4])));
            return new InformacaoShapePonto(pontos, null, nomes[0], nomes[1], nomes[2], nomes[3], nomes[4]);
        }

        /// <summary>Uma <see cref="ShapeLinha"/> por parte de cada <see cref="PolyLineShape"/>.</summary>
        public static InformacaoShapeLinha ToInformacaoShapeLinha(this ShapeMap shapeMap)
        {
            int[] colunas = ColunasNumericas(shapeMap);
            string[] nomes = Nomes(shapeMap, colunas);
            IEnumerable<ShapeLinha> linhas = shapeMap.Shapes.OfType<PolyLineShape>()
                .SelectMany(shape => shape.PolyLines
                    .Select(linha => Criar(shape, colunas, v => new ShapeLinha(linha, v[0], v[1], v[2], v[3], v[4]))));
            return new InformacaoShapeLinha(linhas, null, nomes[0], nomes[1], nomes[2], nomes[3], nomes[4]);
        }

        /// <summary>Um <see cref="ShapePoligono"/> por polígono de cada <see cref="PolygonShape"/>.</summary>
        public static InformacaoShapePoligono ToInformacaoShapePoligono(this ShapeMap shapeMap)
        {
            int[] colunas = ColunasNumericas(shapeMap);
            string[] nomes = Nomes(shapeMap, colunas);
            IEnumerable<ShapePoligono> poligonos = shapeMap.Shapes.OfType<PolygonShape>()
                .SelectMany(shape => shape.Polygons
                    .Select(poligono => Criar(shape, colunas, v => new ShapePoligono(poligono, v[0], v[1], v[2], v[3], v[4]))));
            return new InformacaoShapePoligono(poligonos, null, nomes[0], nomes[1], nomes[2], nomes[3], nomes[4]);
        }

        /// <summary>Índices das (até cinco) primeiras colunas com valor numérico em alguma forma.</summary>
        static int[] ColunasNumericas(ShapeMap shapeMap)
        {
            return Enumerable.Range(0, shapeMap.Columns.Count)
                .Where(coluna => shapeMap.Shapes.Any(shape => EhNumero(shape.Values[coluna])))
                .Take(5)
                .ToArray();
        }

        static string[] Nomes(ShapeMap shapeMap, int[] colunas)
        {
            string[] nomes = new string[5];
            for (int i = 0; i < colunas.Length; i++)
            {
                nomes[i] = shapeMap.Columns[colunas[i]];
            }
            return nomes;
        }

        /// <summary>Cria o item com os valores das colunas (zero onde falta coluna ou valor).</summary>
        static T Criar<T>(Shape shape, int[] colunas, Func<float[], T> criar)
        {
            float[] valores = new float[5];
            for (int i = 0; i < colunas.Length; i++)
            {
                object valor = shape.Values[colunas[i]];
                valores[i] = EhNumero(valor) ? Convert.ToSingle(valor) : 0f;
            }
            return criar(valores);
        }

        static bool EhNumero(object valor)
        {
            return valor is IConvertible convertible
                && convertible.GetTypeCode() >= TypeCode.SByte
                && convertible.GetTypeCode() <= TypeCode.Decimal;
        }
    }
}
