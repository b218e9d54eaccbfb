using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Base das informações de shape: os itens, os nomes das colunas, a legenda, a coluna pintada e a visibilidade, avisando cada mudança.
    /// </summary>
    public abstract class InformacaoShape<TShape> : MensagemNotificavel
    {
        LegendWithPaint legenda;
        ColunaSelecionada coluna;
        bool visivel = true;

        protected InformacaoShape(IEnumerable<TShape> itens, string nome, string nomeColuna1, string nomeColuna2, string nomeColuna3, string nomeColuna4,
            string nomeColuna5, LegendWithPaint legenda, ColunaSelecionada? coluna)
        {
            Itens = new ObservableCollection<TShape>(itens ?? Array.Empty<TShape>());
            Nome = nome;
            NomesColunas = new[] { nomeColuna1, nomeColuna2, nomeColuna3, nomeColuna4, nomeColuna5 };
            this.legenda = legenda;
            this.coluna = coluna ?? ColunaSelecionada.Descricao;
        }

        public string Nome { get; }

        /// <summary>
        /// Nomes das cinco colunas de atributos (a primeira é a descrição).
        /// </summary>
        public IReadOnlyList<string> NomesColunas { get; }

        public LegendWithPaint Legenda
        {
            get => legenda;
            set => Definir(ref legenda, value);
        }

        public ColunaSelecionada Coluna
        {
            get => coluna;
            set => Definir(ref coluna, value);
        }

        public bool Visivel
        {
            get => visivel;
            set => Definir(ref visivel, value);
        }

        protected ObservableCollection<TShape> Itens { get; }
    }
}
