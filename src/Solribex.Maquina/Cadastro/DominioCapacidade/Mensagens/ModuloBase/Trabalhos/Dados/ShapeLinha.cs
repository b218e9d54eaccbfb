using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Linha de um shape com os valores das suas colunas de atributos.
    /// </summary>
    public sealed class ShapeLinha : ShapeItem
    {
        public ShapeLinha(GeoPolyLine2D linha, float corVermelho = 0, float corVerde = 0, float corAzul = 0, float valorAtual = 0, float espessura = 0)
            : base(corVermelho, corVerde, corAzul, valorAtual, espessura)
        {
            Linha = linha;
        }

        public GeoPolyLine2D Linha { get; }
    }
}
