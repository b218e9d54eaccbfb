namespace Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados
{
    /// <summary>
    /// Meta de um alarme: relação que o aciona, valor e tolerância.
    /// </summary>
    public sealed class MetaAlarme
    {
        public MetaAlarme(byte statusRelacionamentoParaAcionamento, float valor, float tolerancia)
        {
            StatusRelacionamentoParaAcionamento = statusRelacionamentoParaAcionamento;
            Valor = valor;
            Tolerancia = tolerancia;
        }

        public byte StatusRelacionamentoParaAcionamento { get; }

        public float Valor { get; }

        public float Tolerancia { get; }
    }
}
