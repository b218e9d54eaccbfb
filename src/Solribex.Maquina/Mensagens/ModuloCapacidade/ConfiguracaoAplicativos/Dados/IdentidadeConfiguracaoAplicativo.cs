/*
 * Identifies one numbered configuration of an application. Record equality compares the nested
 * IdentidadeAplicativo by its Valor plus the Configuracao number, so application 5 with
 * configuration 1 built twice yields equal keys.
 */
using Solribex.Maquina.Mensagens.ModuloCapacidade.Aplicativos.Dados;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.ConfiguracaoAplicativos.Dados
{
    /// <summary>
    /// Identidade de uma configuração de um aplicativo.
    /// </summary>
    public sealed record IdentidadeConfiguracaoAplicativo
    {
        public IdentidadeConfiguracaoAplicativo(IdentidadeAplicativo identidadeAplicativo, int configuracao)
        {
            IdentidadeAplicativo = identidadeAplicativo;
            Configuracao = configuracao;
        }

        public IdentidadeAplicativo IdentidadeAplicativo { get; }

        public int Configuracao { get; }
    }
}
