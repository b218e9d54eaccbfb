namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados.Turnos
{
    /// <summary>
    /// Período de um turno de trabalho.
    /// </summary>
    public enum PeriodoTurno
    {
        Manha,
        Diurno
    }
}
