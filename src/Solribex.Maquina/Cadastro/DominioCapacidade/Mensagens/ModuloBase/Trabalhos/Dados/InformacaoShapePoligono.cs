/*
 * Polygon set of a shape. Every constructor argument goes unchanged to InformacaoShape, which
 * defaults a missing column to Descricao. Poligonos exposes the base's protected observable Itens,
 * so polygons added to or removed from it raise that collection's change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Conjunto de polígonos de um shape, com legenda, coluna pintada e visibilidade.
    /// </summary>
    public sealed class InformacaoShapePoligono : InformacaoShape<ShapePoligono>
    {
        public InformacaoShapePoligono(IEnumerable<ShapePoligono> poligonos, string nome = null, string nomeColuna1 = null, string nomeColuna2 = null, string nomeColuna3 = null,
            string nomeColuna4 = null, string nomeColuna5 = null, LegendWithPaint legenda = null, ColunaSelecionada? coluna = null)
            : base(poligonos, nome, nomeColuna1, nomeColuna2, nomeColuna3, nomeColuna4, nomeColuna5, legenda, coluna)
        {
        }

        public ObservableCollection<ShapePoligono> Poligonos => Itens;
    }
}
