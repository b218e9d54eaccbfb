/*
 * Generates sample map data: each method turns input geometry into point, intermittent, continuous
 * or alarm records, and every sensor reading is a random integer from 0 to 10 drawn from the
 * shared rnd field. The methods read instance fields for application type, applying device,
 * session and device, so their results depend on how those fields are set when they are called.
 * Every list-returning method first hands back a legend and a sensor identity with index 1 through
 * out parameters, then returns an empty list if the applying device or session is unset. Point
 * methods emit one record per position, the intermittent method one per consecutive pair of
 * points, the summarised methods one per array, and the continuous methods a single record.
 */
using System;
using System.Collections.Generic;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.UseCase;
using Void = Solribex.Void;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<ValueTuple<SinglePrecisionScreenFactory, ImageFactory>, Void>
    {
        #region Private Methods

        /// <summary>
        /// Builds one point telemetry per input position, and all of them share a single identity.
        /// Example: three positions give three records with the same identity and session, each
        /// with its own random reading.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados.TelemetriaPontual> GetTelemetriasPontual(Solribex.Mathematics.Model.Geographic.Position2D[] points, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            // The out parameters are assigned before the null guard because C# requires them to be
            // set on every return path, so callers get the same legend and sensor identity even
            // when the list comes back empty.
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            // Sensor index 1 is fixed here and does not depend on the readings generated in the
            // loop below.
            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var telemetrias = new List<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados.TelemetriaPontual>();
            // Without an applying device or a session, no record identities can be built, so an
            // empty list is returned instead of null and callers can enumerate the result
            // directly.
            if (identidadeDispositivoAplicando == null || identidadeSessao == null) return telemetrias;

            // Created once before the loop, so every record from this call carries the same
            // identity and the same timestamp, taken when the method runs.
            var identidadeTelemetriaPontual = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados.IdentidadeTelemetriaPontual
                (identidadeDispositivoAplicando, 0, Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime.Now);

            foreach (var posicao in points)
            {
                // The upper bound of Next is exclusive, so the reading ranges from 0 to 10
                // inclusive and always fits the byte cast below.
                var valueSensor = rnd.Next(0, 11);
                // The same random number is used both as the sensor index in the identity and as
                // the reading. For example, a draw of 7 gives sensor 7 with value 7.
                var telemetriaPontual = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados.TelemetriaPontual
                    (identidadeTelemetriaPontual, identidadeSessao, 
                    posicao, new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor));
                telemetrias.Add(telemetriaPontual);
            }

            return telemetrias;
        }

        /// <summary>
        /// Follows the same pattern as the point telemetry builder but produces alarm records, one
        /// per position, under a shared alarm identity and the current session.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados.ApontamentoAlarme> GetApontamentoAlarme(Solribex.Mathematics.Model.Geographic.Position2D[] points, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var apontamentos = new List<Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados.ApontamentoAlarme>();
            if (identidadeDispositivoAplicando == null || identidadeSessao == null) return apontamentos;

            // The alarm identity uses index 1 under the current application type, and every record
            // in this call shares it.
            var identidadeAlarme = new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.IdentidadeAlarme
                (identidadeTipoAplicacao, 1);

            // The timestamp comes from the coarse epoch clock, not the one the point telemetry
            // identity uses, and it is read once for the whole batch.
            var identidadeApontamentoAlarme = new Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados.IdentidadeApontamentoAlarme
                (identidadeDispositivoAplicando, identidadeAlarme, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now);

            foreach (var posicao in points)
            {
                var valueSensor = rnd.Next(0, 11);
                // The 0 and 1 arguments are the same for every record; only the position and the
                // random reading change from one iteration to the next.
                var apontamentoAlarme = new Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados.ApontamentoAlarme
                    (identidadeApontamentoAlarme, identidadeSessao,
                    posicao, 0, 1, new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor));
                apontamentos.Add(apontamentoAlarme);
            }

            return apontamentos;
        }

        /// <summary>
        /// Summarised alarms: one record per position holding the shared identity, the session, the
        /// position and a constant 0, with no sensor reading attached.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados.ApontamentoAlarmeResumido> GetApontamentoAlarmeResumido(Solribex.Mathematics.Model.Geographic.Position2D[] points, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var apontamentos = new List<Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados.ApontamentoAlarmeResumido>();
            if (identidadeDispositivoAplicando == null || identidadeSessao == null) return apontamentos;

            var identidadeAlarme = new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.IdentidadeAlarme
                (identidadeTipoAplicacao, 1);

            // Built once from the applying device, the alarm identity and the coarse clock, so all
            // summarised alarms from this call share it.
            var identidadeApontamentoAlarmeResumido = new Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados.IdentidadeApontamentoAlarmeResumido
                (identidadeDispositivoAplicando, identidadeAlarme, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now);

            foreach (var posicao in points)
            {
                var valueSensor = rnd.Next(0, 11);
                var apontamentoAlarmeResumido = new Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados.ApontamentoAlarmeResumido
                    (identidadeApontamentoAlarmeResumido, identidadeSessao,
                    posicao, 0);
                apontamentos.Add(apontamentoAlarmeResumido);
            }

            return apontamentos;
        }

        /// <summary>
        /// Builds one intermittent telemetry per segment between consecutive points. Four points
        /// give edges 0-1, 1-2 and 2-3, so three records. With zero or one point the loop bound is
        /// -1 or 0, the body never runs, and an empty list is returned.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados.TelemetriaIntermitente> GetTelemetriasIntermientes(Solribex.Mathematics.Model.Geographic.Position2D[] points, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var telemetrias = new List<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados.TelemetriaIntermitente>();
            if (identidadeDispositivoAplicando == null || identidadeSessao == null) return telemetrias;

            var identidadeTelemetriaIntermitente = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados.IdentidadeTelemetriaIntermitente
                (identidadeDispositivoAplicando, 0, Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime.Now);

            // Stopping at Length - 1 keeps points[i + 1] inside the array on the last iteration.
            for (int i = 0; i < (points.Length - 1); i++)
            {
                // Each edge runs from a point to the next one, so neighbouring edges share an
                // endpoint and together trace the input path.
                var edge = new GeoEdge2D(points[i], points[i + 1]);

                var valueSensor = rnd.Next(0, 11);
                var telemetriaIntermitente = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados.TelemetriaIntermitente
                    (identidadeTelemetriaIntermitente, identidadeSessao,
                    edge, new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor));
                telemetrias.Add(telemetriaIntermitente);
            }

            return telemetrias;
        }

        /// <summary>
        /// Builds one continuous telemetry from the values passed in, without the null guard the
        /// list builders use. The identidadeTipoAplicacao parameter hides the field of the same
        /// name, so the caller's application type is used throughout, and rnd is the only instance
        /// state read.
        /// </summary>
        private Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinua GetTelemetriaContinua(GeoEdge2D geometria, Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.IdentidadeTipoAplicacao identidadeTipoAplicacao, Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.IdentidadeSessaoDeTrabalho identidadeSessaoDeTrabalho, Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados.IdentidadeDispositivo identidadeDispositivo, Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime date)
        {
            // The applying-device identity is built here from the given device and application
            // type, not taken from the identidadeDispositivoAplicando field.
            var id = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.IdentidadeTelemetriaContinua
                (new Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados.IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao), date);

            // One random reading from 0 to 10 is drawn per call, so every section of the record
            // reports the same value.
            var valueSensor = rnd.Next(0, 11);
            var valor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor[] { new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor) };
            // All five sections reference the same valor array and are flagged true. Changing an
            // element of that array would therefore show up in every section.
            var valores = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao[]
            {
                new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao(valor,true),
                new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao(valor,true),
                new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao(valor,true),
                new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao(valor,true),
                new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinuaSecao(valor,true)
            };

            // The caller's edge becomes the record geometry, together with the session passed in
            // and the five sections.
            return new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados.TelemetriaContinua(id, identidadeSessaoDeTrabalho, geometria, true, valores);
        }

        /// <summary>
        /// Builds one summarised point telemetry per array of positions. For example, two arrays of
        /// any length give two records, each holding a whole array and a single random reading.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados.TelemetriaPontualResumida> GetTelemetriasPontualResumida(IEnumerable<Solribex.Mathematics.Model.Geographic.Position2D[]> pointsArray, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var telemetrias = new List<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados.TelemetriaPontualResumida>();
            if (this.identidadeDispositivoAplicando == null || this.identidadeSessao == null) return telemetrias;

            // The identity is built once from the applying device and the coarse clock, and every
            // record in the loop reuses it.
            var identidade = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados.IdentidadeTelemetriaPontualResumida
                (this.identidadeDispositivoAplicando, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now);

            foreach (var pointarrays in pointsArray)
            {
                var valueSensor = rnd.Next(0, 11);
                // CoarseSolribexEpochDateTime.Now is read again for each record, so a record's
                // time can differ from the identity's time and from other records in the batch.
                var telemetria = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados.TelemetriaPontualResumida
                    (identidade, this.identidadeSessao, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                    pointarrays, new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor));

                telemetrias.Add(telemetria);
            }

            return telemetrias;
        }

        /// <summary>
        /// Works like the summarised point builder but takes arrays of edges: each array becomes
        /// one record with its own random reading.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados.TelemetriaIntermitenteResumida> GetTelemetriasIntermitenteResumida(IEnumerable<GeoEdge2D[]> polylineArrays, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);

            var telemetrias = new List<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados.TelemetriaIntermitenteResumida>();
            if (this.identidadeDispositivoAplicando == null || this.identidadeSessao == null) return telemetrias;

            var identidade = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados.IdentidadeTelemetriaIntermitenteResumida
                (this.identidadeDispositivoAplicando, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now);

            foreach (var arrayEdges in polylineArrays)
            {
                var valueSensor = rnd.Next(0, 11);
                // The coarse clock is read per record here too, while the identity's time was
                // captured once before the loop.
                var telemetria = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados.TelemetriaIntermitenteResumida
                    (identidade, this.identidadeSessao, Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now, 
                    arrayEdges, 
                    new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor));

                telemetrias.Add(telemetria);
            }

            return telemetrias;
        }

        /// <summary>
        /// Wraps all given points in one polygon and returns a list with exactly one record when
        /// the guard passes, or an empty list otherwise.
        /// </summary>
        private IEnumerable<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados.TelemetriaContinuaResumidaGeometria> GetTelemetriasContinuaResumida(Solribex.Mathematics.Model.Geographic.Position2D[] points, out Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample legenda, out Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor identidadeSensor)
        {
            legenda = new Solribex.Presentation.View.Components.Maquina.Legendas.LegendaExample(Solribex.Mathematics.Model.Drawing.Colors.Blue, Solribex.Mathematics.Model.Drawing.Colors.Green, 0, 10, 10, false);

            identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1);
            var telemetrias = new List<Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados.TelemetriaContinuaResumidaGeometria>();
            if (this.identidadeDispositivoAplicando == null || this.identidadeSessao == null) return telemetrias;

            // The identity combines the identidadeDispositivo field with the application type,
            // while the guard above checks the identidadeDispositivoAplicando field.
            var id = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados.IdentidadeTelemetriaContinuaResumida
                (new Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados.IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao), Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime.Now);

            var valueSensor = rnd.Next(0, 11);
            // A single reading is drawn and shared by the whole polygon, using the same random
            // scheme as the other builders.
            var valor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, (byte)valueSensor), valueSensor);

            // The polygon is built from the points in the order given, and the record carries a
            // one-element reading array and a two-element flag array that are the same on every
            // call.
            var telemetria = new Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados.TelemetriaContinuaResumidaGeometria(id, this.identidadeSessao, Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime.Now, new GeoPolygon2D(points), new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor[] { valor }, new [] { true, true});

            telemetrias.Add(telemetria);

            return telemetrias;
        }


        #endregion Private Methods
    }
}
