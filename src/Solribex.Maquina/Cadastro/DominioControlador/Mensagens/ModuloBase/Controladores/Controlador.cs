using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores
{
    /// <summary>
    /// Controlador de um implemento: estado, configuração e seções. As seções avisam (<see cref="INotifyCollectionChanged"/>) quando são substituídas.
    /// </summary>
    public sealed class Controlador
    {
        readonly ObservableCollection<ControladorSecao> secoes;

        public Controlador(IdentidadeDispositivoControlando identidade, StatusControlador statusControlador, ConfiguracaoControlador configuracaoControlador, ControladorSecao[] secoes)
        {
            Identidade = identidade;
            StatusControlador = statusControlador;
            ConfiguracaoControlador = configuracaoControlador;
            this.secoes = new ObservableCollection<ControladorSecao>(secoes ?? Array.Empty<ControladorSecao>());
            Secoes = new ReadOnlyObservableCollection<ControladorSecao>(this.secoes);
        }

        public IdentidadeDispositivoControlando Identidade { get; }

        public StatusControlador StatusControlador { get; }

        public ConfiguracaoControlador ConfiguracaoControlador { get; }

        public ReadOnlyObservableCollection<ControladorSecao> Secoes { get; }

        /// <summary>
        /// Substitui as seções pelas <paramref name="novasSecoes"/>. Com <paramref name="recriar"/> a lista é esvaziada e refeita
        /// (Reset e Add); sem ele, cada seção que mudou é trocada no seu lugar (Replace), as que sobram são acrescentadas e as que faltam removidas.
        /// </summary>
        public void SubstituirSecoes(IEnumerable<ControladorSecao> novasSecoes, bool recriar)
        {
            ControladorSecao[] novas = novasSecoes?.ToArray() ?? Array.Empty<ControladorSecao>();
            if (recriar)
            {
                secoes.Clear();
                foreach (ControladorSecao secao in novas)
                    secoes.Add(secao);
                return;
            }

            for (int i = 0; i < novas.Length; i++)
            {
                if (i >= secoes.Count)
                    secoes.Add(novas[i]);
                else if (!ReferenceEquals(secoes[i], novas[i]))
                    secoes[i] = novas[i];
            }

            while (secoes.Count > novas.Length)
                secoes.RemoveAt(secoes.Count - 1);
        }
    }
}
