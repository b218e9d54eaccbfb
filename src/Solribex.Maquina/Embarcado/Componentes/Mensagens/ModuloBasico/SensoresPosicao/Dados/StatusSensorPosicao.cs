/*
 * Immutable snapshot of one position-sensor reading. The constructor stores its nine arguments as
 * given, with no checks, and every property is read-only, so a new reading needs a new instance.
 * Heading and Declinacao share the ArcDegree type, so only the argument order at call sites keeps
 * them apart.
 */
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados
{
    /// <summary>
    /// Estado do sensor de posição (GPS): data, posição, rumo, altitude, velocidade, qualidade e satélites.
    /// </summary>
    public sealed class StatusSensorPosicao
    {
        public StatusSensorPosicao(CoarseSolribexEpochDateTime data, Position2D posicao, ArcDegree heading, Metre altitude, KilometrePerHour velocidade,
            QualidadeSensorPosicao qualidade, ArcDegree declinacao, int satelitesEmUso, int offsetHorarioMinutos)
        {
            Data = data;
            Posicao = posicao;
            Heading = heading;
            Altitude = altitude;
            Velocidade = velocidade;
            Qualidade = qualidade;
            Declinacao = declinacao;
            SatelitesEmUso = satelitesEmUso;
            OffsetHorarioMinutos = offsetHorarioMinutos;
        }

        public CoarseSolribexEpochDateTime Data { get; }

        public Position2D Posicao { get; }

        public ArcDegree Heading { get; }

        public Metre Altitude { get; }

        public KilometrePerHour Velocidade { get; }

        public QualidadeSensorPosicao Qualidade { get; }

        public ArcDegree Declinacao { get; }

        public int SatelitesEmUso { get; }

        /// <summary>
        /// An int count of minutes, so it can be negative or not a whole number of hours, e.g. 330
        /// for five and a half hours.
        /// </summary>
        public int OffsetHorarioMinutos { get; }

        /// <summary>
        /// Qualidade da posição.
        /// </summary>
        public enum QualidadeSensorPosicao
        {
            /// <summary>
            /// Single has the value 0 and Posicao3D has 1, so an uninitialised
            /// QualidadeSensorPosicao reads as Single.
            /// </summary>
            Single,
            Posicao3D
        }
    }
}
