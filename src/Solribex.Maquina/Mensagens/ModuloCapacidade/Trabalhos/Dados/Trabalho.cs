/*
 * Immutable description of one trabalho, stored exactly as given to the constructor. Unlike its
 * IdentidadeTrabalho key it is a class, so two Trabalho objects are equal only by reference, and
 * comparing by content means comparing Identidade.
 */
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados
{
    /// <summary>
    /// Trabalho de um dispositivo: identidade, descrição, informação, datas e se está ativo.
    /// </summary>
    public sealed class Trabalho
    {
        public Trabalho(IdentidadeTrabalho identidade, string descricao, InformacaoSerializada informacao, CoarseSolribexEpochDateTime criacao, CoarseSolribexEpochDateTime dataReferencia, bool ativo)
        {
            Identidade = identidade;
            Descricao = descricao;
            Informacao = informacao;
            Criacao = criacao;
            DataReferencia = dataReferencia;
            Ativo = ativo;
        }

        public IdentidadeTrabalho Identidade { get; }

        public string Descricao { get; }

        /// <summary>
        /// InformacaoSerializada.Null is the instance holding an empty byte array for a trabalho
        /// with no extra information.
        /// </summary>
        public InformacaoSerializada Informacao { get; }

        public CoarseSolribexEpochDateTime Criacao { get; }

        public CoarseSolribexEpochDateTime DataReferencia { get; }

        public bool Ativo { get; }
    }
}
