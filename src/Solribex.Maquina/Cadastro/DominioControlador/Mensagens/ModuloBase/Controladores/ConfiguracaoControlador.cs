/*
 * Holds a controller's configuration: its work session, the enabled and automatic flags, the
 * sensor, alarm and indicator targets, its application-type parameters and, optionally, indicator
 * values. The constructor stores each argument as given, with no null checks or copies. The arrays
 * are therefore shared with the caller, and any of them may be null.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores
{
    /// <summary>
    /// Configuração de um controlador: a sessão de trabalho, metas e parâmetros.
    /// </summary>
    public sealed class ConfiguracaoControlador
    {
        public ConfiguracaoControlador(SessaoDeTrabalho sessaoDeTrabalho, bool habilitado, bool automatico, ValorMetaSensor[] metasSensores, ValorMetaAlarme[] metasAlarmes, ValorMetaIndicador[] metasIndicadores, ParametroTipoAplicacao[] parametros, ValorIndicador[] indicadores = null)
        {
            SessaoDeTrabalho = sessaoDeTrabalho;
            Habilitado = habilitado;
            Automatico = automatico;
            MetasSensores = metasSensores;
            MetasAlarmes = metasAlarmes;
            MetasIndicadores = metasIndicadores;
            Parametros = parametros;
            Indicadores = indicadores;
        }

        public SessaoDeTrabalho SessaoDeTrabalho { get; }

        public bool Habilitado { get; }

        public bool Automatico { get; }

        public ValorMetaSensor[] MetasSensores { get; }

        public ValorMetaAlarme[] MetasAlarmes { get; }

        public ValorMetaIndicador[] MetasIndicadores { get; }

        public ParametroTipoAplicacao[] Parametros { get; }

        /// <summary>
        /// Null whenever the constructor was called without indicators, since that argument
        /// defaults to null.
        /// </summary>
        public ValorIndicador[] Indicadores { get; }
    }
}
