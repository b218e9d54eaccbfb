using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados
{
    /// <summary>
    /// Apontamento de um alarme numa posição: a relação que o acionou, o valor de referência e o valor do sensor.
    /// </summary>
    public sealed class ApontamentoAlarme : ItemOperacao<IdentidadeApontamentoAlarme, Position2D>
    {
        public ApontamentoAlarme(IdentidadeApontamentoAlarme identidade, IdentidadeSessaoDeTrabalho identidadeSessao, Position2D geometria, byte statusRelacionamento, float valorReferencia, ValorSensor valor)
            : base(identidade, identidadeSessao, geometria)
        {
            StatusRelacionamento = statusRelacionamento;
            ValorReferencia = valorReferencia;
            Valor = valor;
        }

        public byte StatusRelacionamento { get; }

        public float ValorReferencia { get; }

        public ValorSensor Valor { get; }
    }
}
