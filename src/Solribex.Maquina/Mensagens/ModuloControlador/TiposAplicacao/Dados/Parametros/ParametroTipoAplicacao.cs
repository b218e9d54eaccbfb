/*
 * Value of one application-type parameter, with a string form and a float form side by side plus
 * an Editavel flag. The constructor stores them independently, so nothing ties the two forms
 * together.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros
{
    /// <summary>
    /// Valor de um parâmetro de um tipo de aplicação.
    /// </summary>
    public sealed class ParametroTipoAplicacao
    {
        public ParametroTipoAplicacao(IdentidadeParametroTipoAplicacao identidade, string valorPropriedade, float valor, bool editavel)
        {
            Identidade = identidade;
            ValorPropriedade = valorPropriedade;
            Valor = valor;
            Editavel = editavel;
        }

        public IdentidadeParametroTipoAplicacao Identidade { get; }

        public string ValorPropriedade { get; }

        public float Valor { get; }

        public bool Editavel { get; }
    }
}
