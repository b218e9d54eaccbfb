using Solribex.Maquina.Mensagens;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando
{
    /// <summary>
    /// Dispositivo (veículo) trabalhando: avisa quando recebe um novo <see cref="Status"/>.
    /// </summary>
    public sealed class DispositivoTrabalhando : MensagemNotificavel
    {
        StatusDispositivoTrabalhando status;

        public DispositivoTrabalhando(IdentidadeDispositivo identidade, StatusDispositivoTrabalhando status, Trabalho trabalho)
        {
            Identidade = identidade;
            this.status = status;
            Trabalho = trabalho;
        }

        public IdentidadeDispositivo Identidade { get; }

        public Trabalho Trabalho { get; }

        /// <summary>
        /// Estado atual do dispositivo (posição, rumo, velocidade).
        /// </summary>
        public StatusDispositivoTrabalhando Status
        {
            get => status;
            set => Definir(ref status, value);
        }
    }
}
