namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Base dos itens de um shape: os valores das cinco colunas de atributos.
    /// </summary>
    public abstract class ShapeItem
    {
        protected ShapeItem(float corVermelho, float corVerde, float corAzul, float valorAtual, float espessura)
        {
            Coluna1 = corVermelho;
            Coluna2 = corVerde;
            Coluna3 = corAzul;
            Coluna4 = valorAtual;
            Coluna5 = espessura;
        }

        public float Coluna1 { get; }

        public float Coluna2 { get; }

        public float Coluna3 { get; }

        public float Coluna4 { get; }

        public float Coluna5 { get; }
    }
}
