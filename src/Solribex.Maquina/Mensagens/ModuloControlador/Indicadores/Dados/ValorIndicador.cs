/*
 * Carries one float reading for an indicator. It is a plain immutable class, so two readings with
 * equal identity and value remain distinct objects.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados
{
    /// <summary>
    /// Valor de um indicador.
    /// </summary>
    public sealed class ValorIndicador
    {
        public ValorIndicador(IdentidadeIndicador identidadeIndicador, float valor)
        {
            IdentidadeIndicador = identidadeIndicador;
            Valor = valor;
        }

        public IdentidadeIndicador IdentidadeIndicador { get; }

        public float Valor { get; }
    }
}
