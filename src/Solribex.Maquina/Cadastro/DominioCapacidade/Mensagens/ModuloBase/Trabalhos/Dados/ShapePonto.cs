using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Ponto de um shape com os valores das suas colunas de atributos.
    /// </summary>
    public sealed class ShapePonto : ShapeItem
    {
        public ShapePonto(Position2D ponto, float corVermelho = 0, float corVerde = 0, float corAzul = 0, float valorAtual = 0, float espessura = 0)
            : base(corVermelho, corVerde, corAzul, valorAtual, espessura)
        {
            Ponto = ponto;
        }

        public Position2D Ponto { get; }
    }
}
