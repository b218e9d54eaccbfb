namespace Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados
{
    /// <summary>
    /// Meta atribuída a um indicador.
    /// </summary>
    public sealed class ValorMetaIndicador
    {
    }
}
