/*
 * Generates sample telemetry for the map view model. It builds random or fixed paths in metres,
 * converts them to geographic positions, and wraps the telemetry built from them in the observable
 * collections the view shows. LoadTelemetriaContinuaResumida sets the shared device-applying
 * identity, the two work sections and a fresh continuous collection. Both Add methods add nothing
 * while that identity or their target collection is null. Each Add method overwrites the shared
 * session identity, which GetTelemetriaContinuaGeometria reads. Every Task-returning method does
 * its work synchronously and returns an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Mathematics.Model.Dimensions;
using Length = Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<ValueTuple<SinglePrecisionScreenFactory, ImageFactory>, Solribex.Void>
    {
        private Task AddRandomPositionIntermitenteResumida()
        {

            #region Coleção continua

            // Every conversion in this method uses this one zone, so metre offsets and geographic
            // positions convert back and forth consistently.
            UtmZone zone = UtmZone.FromPosition(Position2D.Zero);

            List<Position2D> points = new List<Position2D>();
            // Random start with X in [10, 30) m and Y in [-30, -10) m; for example, NextDouble
            // values 0.5 and 0.25 give (20, -25).
            PositionUtm2D pointUtm = new PositionUtm2D(new Length.Metre(rnd.NextDouble() * 20f + 10f), new Length.Metre(rnd.NextDouble() * 20f + -30f));

            points.Add(pointUtm.ToGcs(zone));

            Collection<Position2D[]> gps = new Collection<Position2D[]>();

            // points holds a single start here, so this loop builds exactly one track.
            foreach (Position2D p in points)
            {
                Position2D localStarting = p;

                // The upper bound of Next is exclusive, so a track gets 5 to 14 extra points, or 6
                // to 15 positions counting the start.
                int piecess = rnd.Next(5, 15);
                var elements = new List<Position2D>() { localStarting };

                pointUtm = localStarting.ToUtm(zone);
                // The start is taken back into metres so the jitter below is applied in metres
                // rather than in degrees.
                Point2D localStartingMetric = pointUtm.ToMetrePoint();

                for (int i = 0; i < piecess; i++)
                {
                    // Each point is offset up to ±2 m from the start, not from the previous point,
                    // so the track scatters around the start instead of drifting away.
                    pointUtm = new PositionUtm2D(new Length.Metre(localStartingMetric.X) + new Length.Metre(rnd.NextDouble() * 4f - 2f), new Length.Metre(localStartingMetric.Y) + new Length.Metre(rnd.NextDouble() * 4f - 2f));
                    elements.Add(pointUtm.ToGcs(zone));
                }
                gps.Add(elements.ToArray());
            }

            Collection<GeoEdge2D[]> linesGps = new Collection<GeoEdge2D[]>();

            foreach (Position2D[] p in gps)
            {
                Collection<GeoEdge2D> edges = new Collection<GeoEdge2D>();
                // Consecutive positions become edges, so n positions give n-1 edges; for example,
                // 11 positions give 10 edges.
                for (int i = 0; i < p.Length - 1; i++)
                {
                    edges.Add(new GeoEdge2D(p[i], p[i + 1]));
                }
                linesGps.Add(edges.ToArray());
            }

            // criando nova telemetria
            if (ColecaoDeColecaoTelemetriaIntermitenteResumida != null && identidadeDispositivoAplicando != null)
            {
                // The application-type number is the current collection count, so the first added
                // collection gets 0, the next 1, and so on. This identity is used only for the
                // session below.
                IdentidadeDispositivoAplicando identidade = new IdentidadeDispositivoAplicando(
                    identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaIntermitenteResumida.Count)));

                // The shared session is replaced before the emptiness check, so it stays changed
                // even when nothing is added.
                identidadeSessao = new IdentidadeSessaoDeTrabalho(identidade, CoarseSolribexEpochDateTime.Now);

                IEnumerable<TelemetriaIntermitenteResumida> telemetriasTmp = GetTelemetriasIntermitenteResumida(linesGps, out var legendas, out var identidadeSensor);

                // The result is materialized once and reused for both the emptiness check and the
                // constructor, so the sequence is enumerated only once.
                var telemetrias = telemetriasTmp as TelemetriaIntermitenteResumida[] ?? telemetriasTmp.ToArray();
                if (!telemetrias.Any())
                {
                    return Task.CompletedTask;
                }

                // Count has not changed since the session identity was built, so this identity
                // carries the same application-type number.
                ColecaoDeColecaoTelemetriaIntermitenteResumida.Add(new ColecaoTelemetriaIntermitenteResumida(
                    new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaIntermitenteResumida.Count))),
                    legendas,
                    identidadeSensor,
                    telemetrias));
            }

            #endregion

            return Task.CompletedTask;
        }

        private Task ChangeVisivilityIntermitenteResumida()
        {
            if (ColecaoDeColecaoTelemetriaIntermitenteResumida != null && ColecaoDeColecaoTelemetriaIntermitenteResumida.Any())
            {
                // The exclusive upper bound makes any existing index possible. Each call flips the
                // visibility of exactly one randomly chosen collection.
                int iD = rnd.Next(0, ColecaoDeColecaoTelemetriaIntermitenteResumida.Count);
                ColecaoDeColecaoTelemetriaIntermitenteResumida[iD].Visivel = !ColecaoDeColecaoTelemetriaIntermitenteResumida[iD].Visivel;
            }

            return Task.CompletedTask;
        }
        private Task LoadTelemetriaContinuaResumida()
        {
            UtmZone zone = UtmZone.FromPosition(Position2D.Zero);

            // Fills indexes 0 and 1 of the shared section array with two sections at x = -1 m and
            // x = +1 m, symmetric about zero, each with a 2 m length.
            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Length.Metre(-1), new Length.Metre(0)), new Length.Metre(2), true, null);
            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Length.Metre(1), new Length.Metre(0)), new Length.Metre(2), true, null);

            // Sets the identity that both Add methods require to be non-null. It uses the
            // identidadeTipoAplicacao field rather than a collection count.
            identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
            identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
            // The 20 fixed points trace a loop. Points 17 to 19 repeat points 0 to 2, so the line
            // closes and runs over its first two segments again.
            Position2D[] waterLineString = new Position2D[20];
            waterLineString[0] = new PositionUtm2D(new Length.Metre(6), new Length.Metre(2)).ToGcs(zone);
            waterLineString[1] = new PositionUtm2D(new Length.Metre(4), new Length.Metre(2.5)).ToGcs(zone);
            waterLineString[2] = new PositionUtm2D(new Length.Metre(3), new Length.Metre(2.5)).ToGcs(zone);
            waterLineString[3] = new PositionUtm2D(new Length.Metre(2), new Length.Metre(2)).ToGcs(zone);
            waterLineString[4] = new PositionUtm2D(new Length.Metre(1), new Length.Metre(1)).ToGcs(zone);
            waterLineString[5] = new PositionUtm2D(new Length.Metre(0), new Length.Metre(.5)).ToGcs(zone);
            waterLineString[6] = new PositionUtm2D(new Length.Metre(-4), new Length.Metre(.5)).ToGcs(zone);
            waterLineString[7] = new PositionUtm2D(new Length.Metre(-8), new Length.Metre(2)).ToGcs(zone);
            waterLineString[8] = new PositionUtm2D(new Length.Metre(-8), new Length.Metre(5)).ToGcs(zone);
            waterLineString[9] = new PositionUtm2D(new Length.Metre(-4), new Length.Metre(8)).ToGcs(zone);
            waterLineString[10] = new PositionUtm2D(new Length.Metre(3), new Length.Metre(9)).ToGcs(zone);
            waterLineString[11] = new PositionUtm2D(new Length.Metre(6), new Length.Metre(9)).ToGcs(zone);
            waterLineString[12] = new PositionUtm2D(new Length.Metre(10), new Length.Metre(7)).ToGcs(zone);
            waterLineString[13] = new PositionUtm2D(new Length.Metre(12), new Length.Metre(5)).ToGcs(zone);
            waterLineString[14] = new PositionUtm2D(new Length.Metre(12), new Length.Metre(3)).ToGcs(zone);
            waterLineString[15] = new PositionUtm2D(new Length.Metre(10), new Length.Metre(1)).ToGcs(zone);
            waterLineString[16] = new PositionUtm2D(new Length.Metre(8.5), new Length.Metre(1)).ToGcs(zone);
            waterLineString[17] = new PositionUtm2D(new Length.Metre(6), new Length.Metre(2)).ToGcs(zone);
            waterLineString[18] = new PositionUtm2D(new Length.Metre(4), new Length.Metre(2.5)).ToGcs(zone);
            waterLineString[19] = new PositionUtm2D(new Length.Metre(3), new Length.Metre(2.5)).ToGcs(zone);


            IEnumerable<TelemetriaContinuaResumidaGeometria> telemetrias = GetTelemetriasContinuaResumida(waterLineString, out var legendas, out var identidadeSensor);
            var LinhaAgua = new ColecaoTelemetriaContinuaResumida(identidadeDispositivoAplicando,
                legendas,
                identidadeSensor,
                telemetrias);

            // The collection is replaced rather than appended to, so any continuous collections
            // added earlier are dropped and only this one remains.
            ColecaoDeColecaoTelemetriaContinuaResumida = new ObservableCollection<ColecaoTelemetriaContinuaResumida>()
            {
                LinhaAgua
            };

            return Task.CompletedTask;
        }
        private Task AddRandomPositionContinuaResumida()
        {
            #region Telemetria geometrica

            UtmZone zone = UtmZone.FromPosition(Position2D.Zero);

            // Draws 3 to 9 points, because the upper bound of Next is exclusive.
            int numPoints = rnd.Next(3, 10);

            List<Position2D> points = new List<Position2D>();
            for (int r = 0; r < numPoints; r++)
            {
                // Both axes fall in [10, 30) m, so points scatter independently inside a 20 m
                // square. They are passed in the order they were generated.
                PositionUtm2D pointUtm = new PositionUtm2D(new Length.Metre(rnd.NextDouble() * 20f + 10f), new Length.Metre(rnd.NextDouble() * 20f + 10f));
                points.Add(pointUtm.ToGcs(zone));
            }
            #endregion

            if (ColecaoDeColecaoTelemetriaContinuaResumida != null && identidadeDispositivoAplicando != null)
            {
                // As in the intermittent case, the application-type number is the current count,
                // and this identity only feeds the session.
                IdentidadeDispositivoAplicando identidade = new IdentidadeDispositivoAplicando(
                    identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaContinuaResumida.Count)));

                identidadeSessao = new IdentidadeSessaoDeTrabalho(identidade, CoarseSolribexEpochDateTime.Now);

                IEnumerable<TelemetriaContinuaResumidaGeometria> telemetriasTmp =
                    GetTelemetriasContinuaResumida(points.ToArray(), out var legendas, out var identidadeSensor);

                var telemetrias = telemetriasTmp as TelemetriaContinuaResumidaGeometria[] ?? telemetriasTmp.ToArray();
                if (!telemetrias.Any())
                {
                    return Task.CompletedTask;
                }

                // Count is still unchanged here, so the added collection's identity matches the
                // session's application-type number.
                ColecaoDeColecaoTelemetriaContinuaResumida.Add(
                    new ColecaoTelemetriaContinuaResumida(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)(ColecaoDeColecaoTelemetriaContinuaResumida.Count))),
                    legendas,
                    identidadeSensor,
                    telemetrias));
            }

            return Task.CompletedTask;
        }
        private Task ChangeVisivilityContinuaResumida()
        {
            if (ColecaoDeColecaoTelemetriaContinuaResumida != null && ColecaoDeColecaoTelemetriaContinuaResumida.Any())
            {
                // Picks any existing index and flips that one collection's visibility; when the
                // collection is null or empty, the call does nothing.
                int iD = rnd.Next(0, ColecaoDeColecaoTelemetriaContinuaResumida.Count);
                ColecaoDeColecaoTelemetriaContinuaResumida[iD].Visivel = !ColecaoDeColecaoTelemetriaContinuaResumida[iD].Visivel;
            }

            return Task.CompletedTask;
        }

        private IEnumerable<TelemetriaContinuaGeometria> GetTelemetriaContinuaGeometria(Position2D[] points, SessaoDeTrabalhoSecao[] sessaoDeTrabalhoSecaoArray, out LegendaExample legenda, out IdentidadeSensor identidadeSensor)
        {
            // Every call returns the same legend and sensor number 1 under the current application
            // type, whatever the points.
            legenda = new LegendaExample(Colors.Blue, Colors.Green, 0, 10, 10, false);
            identidadeSensor = new IdentidadeSensor(identidadeTipoAplicacao, 1);

            List<TelemetriaContinuaGeometria> listRet = new List<TelemetriaContinuaGeometria>();
            // The loop reads the shared identities on every pass and stops at Length-2. So n
            // points give n-2 items: 5 points give 3, covering edges 0→1, 1→2 and 2→3, while the
            // last edge has no following point. Fewer than 3 points give none.
            for (int idx = 0; identidadeDispositivoAplicando != null && identidadeSessao != null && idx < points.Length - 2; idx++)
            {
                var e = new GeoEdge2D(points[idx], points[idx + 1]);

                if (identidadeSessao == null)
                {
                    continue;
                }

                // Uses the fine-grained SolribexEpochDateTime.Now, unlike the coarse clock used
                // for the session identities.
                TelemetriaContinua tlmContinua = GetTelemetriaContinua(e, identidadeTipoAplicacao, identidadeSessao, identidadeDispositivo, SolribexEpochDateTime.Now);
                // Each item also knows its neighbours: the point after the edge and the point
                // before it. The first edge has no predecessor, so it gets Position2D.Zero.
                tlmContinua.PontoPosterior = points[idx + 2];
                tlmContinua.PontoAnterior = idx > 0 ? points[idx - 1] : Position2D.Zero;

                // The factory combines the telemetry with the given section array to produce its
                // geometry.
                TelemetriaContinuaGeometria teleGeome = FabricaTelemetriaContinuaGeometrica.CriarTelemetriaContinuaGeometria(tlmContinua, sessaoDeTrabalhoSecaoArray);

                listRet.Add(teleGeome);
            }

            return listRet;
        }
    }
    }
