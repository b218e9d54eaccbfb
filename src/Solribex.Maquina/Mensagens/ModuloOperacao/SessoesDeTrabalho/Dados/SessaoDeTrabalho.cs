/*
 * Immutable holder for everything a work session carries: its identity, the job, app configuration
 * and client it belongs to, the start, an origin position, a polyline, the sensor, alarm and
 * indicator targets, the implement sections and a shift period for the application map. The
 * constructor only assigns. Nothing is validated, and the arrays are kept by reference, so later
 * changes a caller makes to them show through here. As a class rather than a record, two sessions
 * holding equal values are still different objects under equality.
 */
using Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados.Turnos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.ConfiguracaoAplicativos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados
{
    /// <summary>
    /// Sessão de trabalho de um dispositivo aplicando: configuração, metas e seções.
    /// </summary>
    public sealed class SessaoDeTrabalho
    {
        /// <summary>
        /// veiculo is the only optional argument and stays null when it is left out. Every other
        /// argument is stored as passed.
        /// </summary>
        public SessaoDeTrabalho(IdentidadeSessaoDeTrabalho identidade, IdentidadeTrabalho identidadeTrabalho, IdentidadeConfiguracaoAplicativo identidadeConfiguracaoAplicativo, IdentidadeCliente identidadeCliente, CoarseSolribexEpochDateTime inicio, PositionUtm2D posicaoOrigem, GeoPolyLine2D linha, ValorMetaSensor[] metasSensores, ValorMetaAlarme[] metasAlarmes, ValorIndicador[] metasIndicadores, SessaoDeTrabalhoSecao[] sessaoDeTrabalhoSecaoArray, PeriodoTurno periodoVigenciaMapaAplicacao, IdentidadeDispositivo veiculo = null)
        {
            Identidade = identidade;
            IdentidadeTrabalho = identidadeTrabalho;
            IdentidadeConfiguracaoAplicativo = identidadeConfiguracaoAplicativo;
            IdentidadeCliente = identidadeCliente;
            // Inicio is stored apart from identidade.Inicio, and the constructor does not compare
            // the two.
            Inicio = inicio;
            PosicaoOrigem = posicaoOrigem;
            Linha = linha;
            MetasSensores = metasSensores;
            MetasAlarmes = metasAlarmes;
            MetasIndicadores = metasIndicadores;
            // Order is significant. The continuous telemetry geometry factory pairs the section at
            // index i of the array it receives with the telemetry's section at the same index.
            Secoes = sessaoDeTrabalhoSecaoArray;
            PeriodoVigenciaMapaAplicacao = periodoVigenciaMapaAplicacao;
            Veiculo = veiculo;
        }

        public IdentidadeSessaoDeTrabalho Identidade { get; }

        public IdentidadeTrabalho IdentidadeTrabalho { get; }

        public IdentidadeConfiguracaoAplicativo IdentidadeConfiguracaoAplicativo { get; }

        public IdentidadeCliente IdentidadeCliente { get; }

        public CoarseSolribexEpochDateTime Inicio { get; }

        public PositionUtm2D PosicaoOrigem { get; }

        public GeoPolyLine2D Linha { get; }

        public ValorMetaSensor[] MetasSensores { get; }

        public ValorMetaAlarme[] MetasAlarmes { get; }

        public ValorIndicador[] MetasIndicadores { get; }

        public SessaoDeTrabalhoSecao[] Secoes { get; }

        public PeriodoTurno PeriodoVigenciaMapaAplicacao { get; }

        public IdentidadeDispositivo Veiculo { get; }
    }
}
