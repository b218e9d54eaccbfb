/*
 * Part of the map presentation model that fills its bound collections with generated geometry and
 * alarm data. Test5 builds a jittered geographic polyline, simplifies it and buffers the result,
 * then replaces the line and polygon shape collections so the original, simplified and buffered
 * shapes appear side by side. Test6 only computes a 15 m X translation of a short line.
 * StatusSecao flips the status of alternate sections of the second implement.
 * LoadApontamentoAlarme lazily fills the shared identity fields and publishes one alarm collection
 * built from eight positions near the origin.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Presentation.View.UseCase;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Mathematics.Infraestrutura;
using Solribex.Mathematics.Model;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    /// <summary>
    /// Contexto da apresentação da tela gráfica.
    /// </summary>
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Void>
    {
        /// <summary>
        /// Teste rhumb.
        /// </summary>
        private Task Test5()
        {
            var positionList = new List<Position2D>() {
                new Position2D(new ArcDegree(21.3233826817895), new ArcDegree(-157.94196120257)),
                new Position2D(new ArcDegree(21.3236022652811), new ArcDegree(-157.941678894892)),
                new Position2D(new ArcDegree(21.3237930268043), new ArcDegree(-157.941529221336)),
                new Position2D(new ArcDegree(21.3241347350146), new ArcDegree(-157.941410282696)),
                new Position2D(new ArcDegree(21.3242579049179), new ArcDegree(-157.941308132872)),
                new Position2D(new ArcDegree(21.3243871802387), new ArcDegree(-157.940821754845)),
                new Position2D(new ArcDegree(21.3244698395794), new ArcDegree(-157.940650754575)),
                new Position2D(new ArcDegree(21.324618778334), new ArcDegree(-157.94051575533)),
                new Position2D(new ArcDegree(21.3250801726995), new ArcDegree(-157.940410007047)),
                new Position2D(new ArcDegree(21.325084369397), new ArcDegree(-157.940409633068)),
            };

            // Bearings come from this local generator, while GetRandomNumber reads the class
            // member rnd, not this local.
            var rnd = new Random();

            for (var i = 0; i < 10; i++)
            {
                // Each pass adds a point 0.1–0.2 m from the tenth original point on a whole-degree
                // bearing from 0 to 359, because Next excludes 360. This leaves 20 points.
                positionList.Add(positionList[9].RhumbDestinationPoint(new Metre(GetRandomNumber(0.1, 0.2)), new ArcDegree(rnd.Next(0, 360))));
            }

            for (var i = 0; i < 10; i++)
            {
                // Inserting at index 2 keeps the cluster right after the second original point,
                // with each new point pushing the earlier ones right. Afterwards the original
                // third point sits at index 12 and the list holds 30 points.
                positionList.Insert(2, positionList[1].RhumbDestinationPoint(new Metre(GetRandomNumber(0.1, 0.2)), new ArcDegree(rnd.Next(0, 360))));
            }

            for (var i = 0; i < 10; i++)
            {
                // After the previous loop, index 15 holds the sixth original point (5 + 10). Its
                // cluster goes into indices 16–25, for 40 points in total.
                positionList.Insert(16, positionList[15].RhumbDestinationPoint(new Metre(GetRandomNumber(0.1, 0.2)), new ArcDegree(rnd.Next(0, 360))));
            }

            for (var i = 0; i < 10; i++)
            {
                // Each insert at 0 shifts the list by one while i grows by one, so positionList[i]
                // is always the original first point. At i = 0 it is at index 0, and at i = 1,
                // after one insert, it is at index 1. The list ends at 50 points.
                positionList.Insert(0, positionList[i].RhumbDestinationPoint(new Metre(GetRandomNumber(0.1, 0.2)), new ArcDegree(rnd.Next(0, 360))));
            }


            var sujeira = new GeoPolyLine2D(positionList.ToArray());

            // Replaces the whole line collection, so earlier shapes are dropped and the
            // unsimplified line is drawn in red.
            ColecaoDeInformacaoShapeLinhaMutable = new ObservableCollection<InformacaoShapeLinha>()
            {
                new InformacaoShapeLinha(new List<ShapeLinha>(){
                        new ShapeLinha(sujeira,0,0,0,0,0)
                    },"Original","",null,null,null,null,new LegendaFixa(Colors.Red),null)
            };

            // The simplified line is drawn in blue beside the original so the two can be compared.
            var linhaSimplificada = sujeira.SimplifySeba(new Metre(0.1), new ArcDegree(45));

            ColecaoDeInformacaoShapeLinhaMutable.Add(new InformacaoShapeLinha(new List<ShapeLinha>(){
                    new ShapeLinha(linhaSimplificada,0,0,0,0,0)
                }, "Novo", "", null, null, null, null, new LegendaFixa(Colors.Blue), null));

            // The same colour value is used for both the legend and its fill paint.
            LegendWithPaint legenda = new LegendaFixa(new Color(80, 120, 151, 32), new Paint(0, new Color(80, 120, 151, 32), true));

            // Replaces the polygon collection with an 8 m buffer of the simplified line, not of
            // the original.
            ColecaoDeInformacaoShapePoligonoMutable = new ObservableCollection<InformacaoShapePoligono>()
            {
                new InformacaoShapePoligono(new List<ShapePoligono>(){
                    new ShapePoligono(GeoUtmConversion.Buffer(linhaSimplificada,new Metre(8)),0,0,0,0,0)
                },"P-06","M3ndPr",null,null,null,null,legenda,null)
            };

            // All work runs synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }


        private void Test6()
        {
            var positionlist = new List<Position2D>()
            {
                    new Position2D(new ArcDegree(21.3284669535302), new ArcDegree(-157.939713398927)),
                    new Position2D(new ArcDegree(21.3284762713678), new ArcDegree(-157.939696346186)),
                    new Position2D(new ArcDegree(21.3284712608194), new ArcDegree(-157.93970551608)),
                    new Position2D(new ArcDegree(21.3290722208559), new ArcDegree(-157.93860567895)),
            };
            var RetaPadrao = new GeoPolyLine2D(positionlist.ToArray());

            var retaDeslocada = GeoUtmConversion.TranslateX(RetaPadrao, new Metre(15));
        }

        /// <summary>
        /// Gera um número aleatório entre o mínimo e o máximo.
        /// </summary>
        double GetRandomNumber(double minimum, double maximum)
        {
            // Scales NextDouble's [0, 1) range onto [minimum, maximum). For example, 0.5 with 0.1
            // and 0.2 gives 0.5 × 0.1 + 0.1 = 0.15.
            return rnd.NextDouble() * (maximum - minimum) + minimum;
        }


        /// <summary>
        /// Altera o valor da aplicação das seções stopadas e liberadas. Para: ModeloComponentDispositivoAplicando
        /// </summary>
        private void StatusSecao()
        {
            // The guard checks the session's Secoes, but the indexing below reads
            // Implements[1].Secoes up to index 4, so that list needs at least five entries.
            if (Implements is null || Implements.Count < 2 || !Implements[1].ConfiguracaoControlador.SessaoDeTrabalho.Secoes.Any()) return;

            // The sections are copied to an array so single entries can be replaced. Each
            // replacement keeps sensors, geometry and both positions and negates only Status, so
            // calling this twice restores the original states.
            var secoes = Implements[1].Secoes.ToArray();

            // Seção 1
            secoes[0] = new ControladorSecao(secoes[0].Sensores.ToArray(), !secoes[0].Status, secoes[0].Geometria, secoes[0].PosicaoFechamento, secoes[0].PosicaoAbertura);

            // Seção 3
            secoes[2] = new ControladorSecao(secoes[2].Sensores.ToArray(), !secoes[2].Status, secoes[2].Geometria, secoes[2].PosicaoFechamento, secoes[2].PosicaoAbertura);

            // Seção 5
            secoes[4] = new ControladorSecao(secoes[4].Sensores.ToArray(), !secoes[4].Status, secoes[4].Geometria, secoes[4].PosicaoFechamento, secoes[4].PosicaoAbertura);

            // The whole edited array is handed back at once, including the untouched sections 2
            // and 4.
            Implements[1].SubstituirSecoes(secoes, false);
        }


        /// <summary>
        ///  Carrega os apontamentos de alarme.
        /// </summary>
        private Task LoadApontamentoAlarme()
        {
            // Every UTM offset below is converted in this single zone, taken from Position2D.Zero.
            var zone = UtmZone.FromPosition(Position2D.Zero);

            #region -  -  SCSD  -  -

            /// Seção 1

            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1), new Metre(0)), new Metre(2), true);

            /// Seção 2

            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1), new Metre(0)), new Metre(2), true);

            #endregion

            // The identity is created only when missing, so repeated loads reuse the same
            // device-applying identity.
            if (identidadeDispositivoAplicando == null)
            {
                identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
            }

            if (identidadeSessao == null)
            {
                // The session timestamp is taken on the first load only. Later calls keep that
                // first CoarseSolribexEpochDateTime.Now value.
                identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
            }

            // Eight UTM offsets in metres around the zone origin, with X from −8 to 11 and Y from
            // −7 to 7, are turned into geographic positions for the alarm query.
            var posicoes = new Position2D[]
            {
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8), new Metre(5)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(10), new Metre(7)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(2.5)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(1), new Metre(2)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(-4), new Metre(2)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(5), new Metre(-7)), zone),
                UtmConversions.ToGcs(new PositionUtm2D(new Metre(11), new Metre(2.5)), zone),
            };

            // Besides the query result, the call supplies the legend and sensor identity through
            // out parameters, and all three go into the collection below.
            var query = GetApontamentoAlarme(posicoes, out var legendaEx, out var identidadeSensor);


            var ColApontamentos = new ColecaoApontamentoAlarme[]
            {
                new ColecaoApontamentoAlarme(identidadeDispositivoAplicando, legendaEx, identidadeSensor, query)
            };

            // A new collection is assigned rather than appending to the existing one, so alarms
            // from any earlier load are discarded.
            ColecaoDeColecaoApontamentoAlarme = new ObservableCollection<ColecaoApontamentoAlarme>(ColApontamentos);

            return Task.CompletedTask;
        }
    }
}
