/*
 * Keys a device together with the application type it applies. Both parts are records, so equality
 * is by value: device 7 with new IdentidadeTipoAplicacao(2) equals device 7 with
 * IdentidadeTipoAplicacao.Fertil.
 */
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados
{
    /// <summary>
    /// Identidade de um dispositivo aplicando: o dispositivo e o tipo de aplicação.
    /// </summary>
    public sealed record IdentidadeDispositivoAplicando
    {
        public IdentidadeDispositivoAplicando(IdentidadeDispositivo identidadeDispositivo, IdentidadeTipoAplicacao tipoAplicacao)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            TipoAplicacao = tipoAplicacao;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }

        public IdentidadeTipoAplicacao TipoAplicacao { get; }
    }
}
