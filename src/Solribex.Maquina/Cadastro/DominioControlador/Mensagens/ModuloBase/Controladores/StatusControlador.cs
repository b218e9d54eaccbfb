/*
 * Immutable snapshot of a controller's state. It covers sensor values, applying, manoeuvre and
 * alarm flags, implement, trail and applied-area geometries, timestamp, position, heading,
 * altitude, speed, fix quality, declination, satellite count, time offset and active alarms. The
 * constructor assigns each of its seventeen arguments to the property of the same name, without
 * validation or copying. Arrays and geometries are therefore shared with whoever built the
 * snapshot.
 */
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores
{
    /// <summary>
    /// Estado de um controlador: sensores, situação, geometrias e posição.
    /// </summary>
    public sealed class StatusControlador
    {
        public StatusControlador(ValorSensor[] sensores, bool aplicando, bool emManobra, bool emAlarme, GeoPolygon2D areaImplemento, GeoPolyLine2D rastro, GeoPolygon2D areaAplicada, SolribexEpochDateTime data, Position2D posicao, ArcDegree heading, Metre altitude, KilometrePerHour velocidade, StatusSensorPosicao.QualidadeSensorPosicao qualidade, ArcDegree declinacao, int satelitesEmUso, int offsetHorarioMinutos, IdentidadeAlarme[] alarmesAtivos = null)
        {
            Sensores = sensores;
            Aplicando = aplicando;
            EmManobra = emManobra;
            EmAlarme = emAlarme;
            AreaImplemento = areaImplemento;
            Rastro = rastro;
            AreaAplicada = areaAplicada;
            Data = data;
            Posicao = posicao;
            Heading = heading;
            Altitude = altitude;
            Velocidade = velocidade;
            Qualidade = qualidade;
            Declinacao = declinacao;
            SatelitesEmUso = satelitesEmUso;
            OffsetHorarioMinutos = offsetHorarioMinutos;
            AlarmesAtivos = alarmesAtivos;
        }

        /// <summary>
        /// This is the caller's array itself, so changes made to it elsewhere show through this
        /// snapshot.
        /// </summary>
        public ValorSensor[] Sensores { get; }

        public bool Aplicando { get; }

        public bool EmManobra { get; }

        public bool EmAlarme { get; }

        public GeoPolygon2D AreaImplemento { get; }

        public GeoPolyLine2D Rastro { get; }

        public GeoPolygon2D AreaAplicada { get; }

        public SolribexEpochDateTime Data { get; }

        public Position2D Posicao { get; }

        public ArcDegree Heading { get; }

        public Metre Altitude { get; }

        public KilometrePerHour Velocidade { get; }

        /// <summary>
        /// The quality value uses the enum nested in the position sensor's status, so its values
        /// are those of the sensor status.
        /// </summary>
        public StatusSensorPosicao.QualidadeSensorPosicao Qualidade { get; }

        public ArcDegree Declinacao { get; }

        public int SatelitesEmUso { get; }

        /// <summary>
        /// A plain minute count with no range check, so negative or large offsets are kept as
        /// given.
        /// </summary>
        public int OffsetHorarioMinutos { get; }

        /// <summary>
        /// Null when the constructor was called without active alarms, since that argument defaults
        /// to null; it is not an empty array.
        /// </summary>
        public IdentidadeAlarme[] AlarmesAtivos { get; }
    }
}
