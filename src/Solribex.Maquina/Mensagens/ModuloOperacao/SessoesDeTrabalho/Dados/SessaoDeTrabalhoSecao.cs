using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados
{
    /// <summary>
    /// Seção de uma sessão de trabalho: posição no implemento (x lateral, y longitudinal), largura e se está alimentando.
    /// </summary>
    public sealed class SessaoDeTrabalhoSecao
    {
        public SessaoDeTrabalhoSecao(PositionUtm2D posicao, Metre largura, bool alimentando, ValorSensor[] values = null)
        {
            Posicao = posicao;
            Largura = largura;
            Status = alimentando;
            Valores = values;
        }

        public PositionUtm2D Posicao { get; }

        public Metre Largura { get; }

        public bool Status { get; }

        public ValorSensor[] Valores { get; }
    }
}
