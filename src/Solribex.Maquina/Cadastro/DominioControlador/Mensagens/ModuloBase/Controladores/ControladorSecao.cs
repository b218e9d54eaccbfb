using System;
using System.Collections.Generic;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores
{
    /// <summary>
    /// Seção de um controlador (implemento): sensores, se está ligada, geometria e posições de fechamento e abertura.
    /// </summary>
    public sealed class ControladorSecao
    {
        public ControladorSecao()
            : this(Array.Empty<ValorSensor>(), false, GeoPolygon2D.Zero, Position2D.Zero, Position2D.Zero)
        {
        }

        public ControladorSecao(ValorSensor[] sensores, bool status, GeoPolygon2D geometria, Position2D posicaoFechamento, Position2D posicaoAbertura = default)
        {
            Sensores = sensores ?? Array.Empty<ValorSensor>();
            Status = status;
            Geometria = geometria;
            PosicaoFechamento = posicaoFechamento;
            PosicaoAbertura = posicaoAbertura;
        }

        public IReadOnlyList<ValorSensor> Sensores { get; }

        /// <summary>
        /// Verdadeiro quando a seção está ligada (aplicando).
        /// </summary>
        public bool Status { get; }

        public GeoPolygon2D Geometria { get; }

        public Position2D PosicaoFechamento { get; }

        public Position2D PosicaoAbertura { get; }
    }
}
