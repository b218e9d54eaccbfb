/*
 * One float reading tied to a sensor identity. ApontamentoAlarme keeps one as the sensor value
 * recorded with an alarm.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados
{
    /// <summary>
    /// Valor lido de um sensor.
    /// </summary>
    public sealed class ValorSensor
    {
        public ValorSensor(IdentidadeSensor identidade, float valor)
        {
            Identidade = identidade;
            Valor = valor;
        }

        public IdentidadeSensor Identidade { get; }

        public float Valor { get; }
    }
}
