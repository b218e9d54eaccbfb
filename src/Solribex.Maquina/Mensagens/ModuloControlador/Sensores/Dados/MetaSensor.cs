namespace Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados
{
    /// <summary>
    /// Meta de um sensor: valor alvo, tolerância e limites.
    /// </summary>
    public sealed class MetaSensor
    {
        public MetaSensor(float meta, float tolerancia, float min, float max)
        {
            Meta = meta;
            Tolerancia = tolerancia;
            Min = min;
            Max = max;
        }

        public float Meta { get; }

        public float Tolerancia { get; }

        public float Min { get; }

        public float Max { get; }
    }
}
