using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados
{
    /// <summary>
    /// Apontamento de alarme resumido: a posição e quantas vezes o alarme ocorreu ali.
    /// </summary>
    public sealed class ApontamentoAlarmeResumido
    {
        public ApontamentoAlarmeResumido(IdentidadeApontamentoAlarmeResumido identidade, IdentidadeSessaoDeTrabalho identidadeSessao, Position2D geometria, int quantidade)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Geometria = geometria;
            Quantidade = quantidade;
        }

        public IdentidadeApontamentoAlarmeResumido Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public Position2D Geometria { get; }

        public int Quantidade { get; }
    }
}
