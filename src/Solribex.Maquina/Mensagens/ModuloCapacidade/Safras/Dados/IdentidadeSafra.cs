using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados
{
    /// <summary>
    /// Identidade de uma safra: o ano e o planejamento.
    /// </summary>
    public sealed record IdentidadeSafra
    {
        public IdentidadeSafra(YearOfEra ano, IdentidadePlanejamento identidadePlanejamento)
        {
            Ano = ano;
            IdentidadePlanejamento = identidadePlanejamento;
        }

        public YearOfEra Ano { get; }

        public IdentidadePlanejamento IdentidadePlanejamento { get; }
    }
}
