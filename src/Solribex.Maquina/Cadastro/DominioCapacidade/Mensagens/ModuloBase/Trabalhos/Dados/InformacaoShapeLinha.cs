/*
 * Line set of a shape. Every constructor argument goes unchanged to InformacaoShape, which
 * defaults a missing column to Descricao. Linhas exposes the base's protected observable Itens, so
 * lines added to or removed from it raise the collection's change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Conjunto de linhas de um shape, com legenda, coluna pintada e visibilidade.
    /// </summary>
    public sealed class InformacaoShapeLinha : InformacaoShape<ShapeLinha>
    {
        public InformacaoShapeLinha(IEnumerable<ShapeLinha> linhas, string nome = null, string nomeColuna1 = null, string nomeColuna2 = null, string nomeColuna3 = null,
            string nomeColuna4 = null, string nomeColuna5 = null, LegendWithPaint legenda = null, ColunaSelecionada? coluna = null)
            : base(linhas, nome, nomeColuna1, nomeColuna2, nomeColuna3, nomeColuna4, nomeColuna5, legenda, coluna)
        {
        }

        public ObservableCollection<ShapeLinha> Linhas => Itens;
    }
}
