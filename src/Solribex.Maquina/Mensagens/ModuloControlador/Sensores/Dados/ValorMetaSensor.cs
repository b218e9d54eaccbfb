/*
 * Attaches a MetaSensor target to a sensor identity. The pair compares by reference, though the
 * IdentidadeSensor inside compares by value.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados
{
    /// <summary>
    /// Meta atribuída a um sensor.
    /// </summary>
    public sealed class ValorMetaSensor
    {
        public ValorMetaSensor(IdentidadeSensor identidade, MetaSensor meta)
        {
            Identidade = identidade;
            Meta = meta;
        }

        public IdentidadeSensor Identidade { get; }

        public MetaSensor Meta { get; }
    }
}
