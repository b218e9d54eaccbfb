namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados
{
    /// <summary>
    /// Coluna de atributos de um shape que a legenda pinta (a primeira é a descrição).
    /// </summary>
    public enum ColunaSelecionada
    {
        Descricao = 1,
        Coluna2,
        Coluna3,
        Coluna4,
        Coluna5
    }
}
