/*
 * Builds demo telemetry on the map: point (pontual), intermittent (intermitente) and continuous
 * (contínua) readings placed in metres on a UTM grid around Position2D.Zero and converted to
 * geographic positions. The Load methods set two work sections, reset
 * identidadeDispositivoAplicando and identidadeSessao, and replace the intermittent or continuous
 * collection with one built from fixed points. The AddRandom methods append a collection of 3 to 9
 * random points, but only when the target collection and identidadeDispositivoAplicando are
 * already set. The point collection is only read, never assigned, here. The ChangeVisivility
 * methods flip Visivel on one random entry. Every method finishes synchronously and returns
 * Task.CompletedTask.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Void>
    {
        private Task AddRandomPositionPontual()
        {
            // All local coordinates are offsets in this one zone, so the generated points stay
            // close to each other on the map.
            UtmZone utmZone = UtmZone.FromPosition(Position2D.Zero, false);

            // The upper bound of Random.Next is exclusive, so this yields 3 to 9 points.
            var quantity = rnd.Next(3, 10);
            var posicoes = new List<Position2D>();

            for (var i = 0; i < quantity; i++)
            {
                // NextDouble is in [0, 1), so easting falls in [-30, -10) and northing in [10, 30)
                // metres; for example, 0.5 gives -20 m east and 20 m north.
                posicoes.Add(UtmConversions.ToGcs(new PositionUtm2D(new Metre((rnd.NextDouble() * 20) + -30), new Metre((rnd.NextDouble() * 20) + 10)), utmZone));
            }

            // Nothing is added until the point collection exists and
            // identidadeDispositivoAplicando has been set. The random points are generated even
            // when this check fails.
            if (ColecaoDeColecaoTelemetriaPontual != null && identidadeDispositivoAplicando != null)
            {
                // The application type id is the number of collections already present, cast to
                // byte. With two collections, the new one gets id 2.
                var nextIdImplemento = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaPontual.Count)));

                // The session identity is replaced before GetTelemetriasPontual runs, so that call
                // sees the new session in the field. It stays replaced even if the result below is
                // empty.
                identidadeSessao = new IdentidadeSessaoDeTrabalho(nextIdImplemento, CoarseSolribexEpochDateTime.Now);

                var telemetriasPontual = GetTelemetriasPontual(posicoes.ToArray(), out var legenda, out var sensor);
                // Reuses the result when it is already an array, so the sequence is enumerated
                // once for both Any and the constructor.
                var telemetriasPontualArray = telemetriasPontual as TelemetriaPontual[] ?? telemetriasPontual.ToArray();

                // An empty result adds no collection, so no entry is created without readings.
                if (!telemetriasPontualArray.Any())
                {
                    return Task.CompletedTask;
                }

                // Count has not changed since nextIdImplemento was built, so this identity carries
                // the same device and type values.
                var colecaoTelemetriaPontual = new ColecaoTelemetriaPontual(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaPontual.Count))), legenda, sensor, telemetriasPontualArray);

                ColecaoDeColecaoTelemetriaPontual.Add(colecaoTelemetriaPontual);
            }

            return Task.CompletedTask;
        }

        private Task ChangeVisivilityPontual()
        {
            if (ColecaoDeColecaoTelemetriaPontual != null && ColecaoDeColecaoTelemetriaPontual.Any())
            {
                // The index runs from 0 to Count - 1, so any existing entry can be picked.
                var randomIndex = rnd.Next(0, ColecaoDeColecaoTelemetriaPontual.Count);

                // Toggling flips the visibility of the chosen entry each time, so two picks of the
                // same entry restore it.
                ColecaoDeColecaoTelemetriaPontual[randomIndex].Visivel = !ColecaoDeColecaoTelemetriaPontual[randomIndex].Visivel;
            }

            return Task.CompletedTask;
        }

        private Task LoadTelemetriaIntermitente()
        {
            UtmZone utmZone = UtmZone.FromPosition(Position2D.Zero, false);

            // Two sections, each 2 m wide, centred 1 m left and right of the origin, so together
            // they span -2 m to 2 m. secaoDeTrabalho must have at least two slots.
            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1), new Metre(0)), new Metre(2), true, null);
            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1), new Metre(0)), new Metre(2), true, null);

            // Resets the device identity to the base identidadeTipoAplicacao. This non-null value
            // is what lets AddRandomPositionIntermitente and AddRandomPositionPontual add
            // collections.
            identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
            identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);

            // Two fixed points, at (6, 2) and (4, 2.5) metres, give a predictable starting
            // reading.
            var telemetriasIntermitente = GetTelemetriasIntermientes(new Position2D[] { UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), utmZone),
                                                                                        UtmConversions.ToGcs(new PositionUtm2D(new Metre(4), new Metre(2.5)), utmZone)}, out var legenda, out var sensor);

            var colecaoTelemetriaIntermitente = new ColecaoTelemetriaIntermitente(identidadeDispositivoAplicando, legenda, sensor, telemetriasIntermitente);

            // Replaces the whole collection, so earlier entries are dropped and the next random
            // add gets type id 1.
            ColecaoDeColecaoTelemetriaIntermitente = new ObservableCollection<ColecaoTelemetriaIntermitente>(new[] { colecaoTelemetriaIntermitente });

            return Task.CompletedTask;
        }

        private Task AddRandomPositionIntermitente()
        {
            UtmZone utmZone = UtmZone.FromPosition(Position2D.Zero, false);

            var quantity = rnd.Next(3, 10);
            var posicoes = new List<Position2D>();

            for (var i = 0; i < quantity; i++)
            {
                // Unlike the point version, northing is also in [-30, -10), so these points land
                // south-west of the origin rather than north-west.
                posicoes.Add(UtmConversions.ToGcs(new PositionUtm2D(new Metre((rnd.NextDouble() * 20) + -30), new Metre((rnd.NextDouble() * 20) + -30)), utmZone));
            }

            // Needs LoadTelemetriaIntermitente to have run, because that is where this collection
            // and identidadeDispositivoAplicando are set here.
            if (ColecaoDeColecaoTelemetriaIntermitente != null && identidadeDispositivoAplicando != null)
            {
                // Type id equals the current count, for example 1 right after
                // LoadTelemetriaIntermitente.
                var nextIdImplemento = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaIntermitente.Count)));

                // Updated before GetTelemetriasIntermientes is called, and left changed even when
                // nothing is added below.
                identidadeSessao = new IdentidadeSessaoDeTrabalho(nextIdImplemento, CoarseSolribexEpochDateTime.Now);

                var telemetriasIntermitentes = GetTelemetriasIntermientes(posicoes.ToArray(), out var legenda, out var sensor);
                var telemetriasIntermitentesArray = telemetriasIntermitentes as TelemetriaIntermitente[] ?? telemetriasIntermitentes.ToArray();

                // An empty result adds nothing, leaving the collection unchanged.
                if (!telemetriasIntermitentesArray.Any())
                {
                    return Task.CompletedTask;
                }

                // Built from the same count as nextIdImplemento, because Add only happens on the
                // next line.
                var colecaoTelemetriaIntermitente = new ColecaoTelemetriaIntermitente(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaIntermitente.Count))), legenda, sensor, telemetriasIntermitentesArray);

                ColecaoDeColecaoTelemetriaIntermitente.Add(colecaoTelemetriaIntermitente);
            }

            return Task.CompletedTask;
        }

        private Task ChangeVisivilityIntermitente()
        {
            if (ColecaoDeColecaoTelemetriaIntermitente != null && ColecaoDeColecaoTelemetriaIntermitente.Any())
            {
                // Only runs when at least one collection exists; otherwise Random.Next(0, 0) would
                // have no index to pick.
                var randomIndex = rnd.Next(0, ColecaoDeColecaoTelemetriaIntermitente.Count);

                ColecaoDeColecaoTelemetriaIntermitente[randomIndex].Visivel = !ColecaoDeColecaoTelemetriaIntermitente[randomIndex].Visivel;
            }

            return Task.CompletedTask;
        }

        private Task LoadTelemetriaContinua()
        {
            UtmZone utmZone = UtmZone.FromPosition(Position2D.Zero, false);

            // Same two 2 m sections as in the intermittent load, so both demo kinds use the same
            // working width.
            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1), new Metre(0)), new Metre(2), true, null);
            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1), new Metre(0)), new Metre(2), true, null);

            identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
            identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);

            // A closed 20-point path that starts at (6, 2), loops west to x = -8 and east to x =
            // 12, and returns. Its last three points repeat the first three, so the end of the
            // path overlaps its start. The sections passed here come from
            // sessaoDeTrabalhoSecaoArray.
            var telemetriaContinuaGeometria = GetTelemetriaContinuaGeometria(new[]
            {
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(4), new Metre(2.5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(2.5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(2), new Metre(2)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(1), new Metre(1)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(0), new Metre(0.5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-4), new Metre(0.5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8), new Metre(2)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8), new Metre(5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-4), new Metre(8)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(9)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(9)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(10), new Metre(7)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(12), new Metre(5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(12), new Metre(3)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(10), new Metre(1)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(8.5), new Metre(1)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(4), new Metre(2.5)), utmZone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(2.5)), utmZone)
            }, sessaoDeTrabalhoSecaoArray, out var legenda, out var sensor);

            var colecaoTelemetriaContinua = new ColecaoTelemetriaContinua(identidadeDispositivoAplicando, legenda, sensor, telemetriaContinuaGeometria);

            // Replaces any earlier continuous collection with this single one.
            ColecaoDeColecaoTelemetriaContinua = new ObservableCollection<ColecaoTelemetriaContinua>(new[] { colecaoTelemetriaContinua });

            return Task.CompletedTask;
        }
    }
}
