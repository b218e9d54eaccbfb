using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Polígono de um shape com os valores das suas colunas de atributos.
    /// </summary>
    public sealed class ShapePoligono : ShapeItem
    {
        public ShapePoligono(GeoPolygon2D poligono, float corVermelho = 0, float corVerde = 0, float corAzul = 0, float valorAtual = 0, float espessura = 0)
            : base(corVermelho, corVerde, corAzul, valorAtual, espessura)
        {
            Poligono = poligono;
        }

        public GeoPolygon2D Poligono { get; }
    }
}
