using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando
{
    /// <summary>
    /// Estado de um dispositivo trabalhando: o estado do seu sensor de posição.
    /// </summary>
    public sealed class StatusDispositivoTrabalhando
    {
        public StatusDispositivoTrabalhando(StatusSensorPosicao statusSensorPosicao)
        {
            StatusSensorPosicao = statusSensorPosicao;
        }

        public StatusSensorPosicao StatusSensorPosicao { get; }
    }
}
