using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;

namespace Solribex.Maquina.Mensagens.ModuloOperacao
{
    /// <summary>
    /// Base das telemetrias e apontamentos de uma sessão de trabalho: a identidade, a sessão e a geometria onde ocorreram.
    /// </summary>
    public abstract class ItemOperacao<TIdentidade, TGeometria>
    {
        protected ItemOperacao(TIdentidade identidade, IdentidadeSessaoDeTrabalho identidadeSessao, TGeometria geometria)
        {
            Identidade = identidade;
            IdentidadeSessao = identidadeSessao;
            Geometria = geometria;
        }

        public TIdentidade Identidade { get; }

        public IdentidadeSessaoDeTrabalho IdentidadeSessao { get; }

        public TGeometria Geometria { get; }
    }
}
