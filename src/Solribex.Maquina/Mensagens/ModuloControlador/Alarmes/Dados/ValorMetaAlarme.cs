/*
 * Pairs an alarm identity with its MetaAlarme target. It is a class, so equality is by reference,
 * not by content.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados
{
    /// <summary>
    /// Meta atribuída a um alarme.
    /// </summary>
    public sealed class ValorMetaAlarme
    {
        public ValorMetaAlarme(IdentidadeAlarme identidade, MetaAlarme meta)
        {
            Identidade = identidade;
            Meta = meta;
        }

        public IdentidadeAlarme Identidade { get; }

        public MetaAlarme Meta { get; }
    }
}
