using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados
{
    /// <summary>
    /// Apontamento de alarme resumido: a posição e quantas vezes o alarme ocorreu ali.
    /// </summary>
    public sealed class ApontamentoAlarmeResumido : ItemOperacao<IdentidadeApontamentoAlarmeResumido, Position2D>
    {
        public ApontamentoAlarmeResumido(IdentidadeApontamentoAlarmeResumido identidade, IdentidadeSessaoDeTrabalho identidadeSessao, Position2D geometria, int quantidade)
            : base(identidade, identidadeSessao, geometria)
        {
            Quantidade = quantidade;
        }

        public int Quantidade { get; }
    }
}
