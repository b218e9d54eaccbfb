/*
 * Keeps a set of coloured point groups for a map, and each call of Test3 either builds them or
 * moves them a step. The first call, or any call when the collection is null or empty, creates
 * four groups at one fixed position. Red, blue and yellow get two points each, and green gets one.
 * Each later call pushes the two points of each of the first three groups 1 metre apart in
 * opposite directions. It also adds one more point to the green group's trail. Everything happens
 * synchronously, and the returned task is already complete.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ControladorComponent.Eventos.Graficos.Base;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geographic.GreatSphere;
using Solribex.Mathematics.Model.Geographic.Projection;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory), Void>
    {
        /// <summary>
        /// Each call changes the shared collection in place, so repeated calls build up the result:
        /// after n update calls, each paired point is n metres from its start.
        /// </summary>
        private Task Test3()
        {
            // Every point in every group starts at this single position, so all groups begin
            // stacked on one spot.
            var pos = new Position2D(new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-31.6964325624869), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-58.4499008331361));
            // An empty collection is treated the same as a missing one, so the four groups are
            // created again instead of being indexed.
            if (ColecaoDeInformacaoShapePontoMutable == null || !ColecaoDeInformacaoShapePontoMutable.Any())
            {
                // The red and blue groups are set when the collection is built; yellow and green
                // are added next, which sets the order of indexes 0 to 3 used by the update
                // branch.
                ColecaoDeInformacaoShapePontoMutable = new ObservableCollection<InformacaoShapePonto>(new[]
                {
                    new InformacaoShapePonto(
                        new[]
                        {
                            new ShapePonto(pos,0f,0f,0f,0,0),
                            new ShapePonto(pos,0f,0f,0f,0,0),
                        },
                        legendaDescritiva: new LegendaFixa(Colors.Red, new Paint(1, Colors.Red))),
                    new InformacaoShapePonto(
                        new[]
                        {
                            new ShapePonto(pos,0f,0f,0f,0,0),
                            new ShapePonto(pos,0f,0f,0f,0,0),
                        },
                        legendaDescritiva:new LegendaFixa(Colors.Blue, new Paint(1, Colors.Blue))),
                });
                ColecaoDeInformacaoShapePontoMutable.Add(
                    new InformacaoShapePonto(
                        new[]
                        {
                            new ShapePonto(pos,0f,0f,0f,0,0),
                            new ShapePonto(pos,0f,0f,0f,0,0),
                        },
                        legendaDescritiva: new LegendaFixa(Colors.Yellow, new Paint(1, Colors.Yellow))));
                // Green starts with a single point because the update branch only ever adds to its
                // end and never replaces a point.
                ColecaoDeInformacaoShapePontoMutable.Add(
                    new InformacaoShapePonto(
                        new[]
                        {
                            new ShapePonto(pos,0f,0f,0f,0,0),
                        },
                        legendaDescritiva: new LegendaFixa(Colors.Green, new Paint(1, Colors.Green))));
            
            }
            else
            {
                // The points are read before any are replaced, because the new positions are
                // worked out from the current ones. This depends on the layout built above: at
                // least four groups, and the first three holding at least two points.
                var b1p1 = ColecaoDeInformacaoShapePontoMutable[0].Pontos[0].Ponto;
                var b1p2 = ColecaoDeInformacaoShapePontoMutable[0].Pontos[1].Ponto;
                var b2p1 = ColecaoDeInformacaoShapePontoMutable[1].Pontos[0].Ponto;
                var b2p2 = ColecaoDeInformacaoShapePontoMutable[1].Pontos[1].Ponto;
                var b3p1 = ColecaoDeInformacaoShapePontoMutable[2].Pontos[0].Ponto;
                var b3p2 = ColecaoDeInformacaoShapePontoMutable[2].Pontos[1].Ponto;
                // Using the last point means each new green point carries on from the newest one,
                // not from the start.
                var b4p1 = ColecaoDeInformacaoShapePontoMutable[3].Pontos.Last().Ponto;

                // Each pair moves along rhumb lines with opposite bearings (0/180, 45/225,
                // 135/315), so its two points move 2 metres further apart on every call. After 3
                // calls, the red points are 6 metres apart.
                ColecaoDeInformacaoShapePontoMutable[0].Pontos[0] =
                    new ShapePonto(b1p1.RhumbDestinationPoint(new Metre(1), Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero),0,0,0,0,0);
                ColecaoDeInformacaoShapePontoMutable[0].Pontos[1] =
                    new ShapePonto(b1p2.RhumbDestinationPoint(new Metre(1), Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Degree180),0,0,0,0,0);
                ColecaoDeInformacaoShapePontoMutable[1].Pontos[0] =
                    new ShapePonto(b2p1.RhumbDestinationPoint(new Metre(1), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(45)),0,0,0,0,0);
                ColecaoDeInformacaoShapePontoMutable[1].Pontos[1] =
                    new ShapePonto(b2p2.RhumbDestinationPoint(new Metre(1), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(225)),0,0,0,0,0);
                ColecaoDeInformacaoShapePontoMutable[2].Pontos[0] =
                    new ShapePonto(b3p1.RhumbDestinationPoint(new Metre(1), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(135)),0,0,0,0,0);
                ColecaoDeInformacaoShapePontoMutable[2].Pontos[1] =
                    new ShapePonto(b3p2.RhumbDestinationPoint(new Metre(1), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(315)),0,0,0,0,0);
                // Green gains one point per call, each 1 metre at bearing 15 from the previous
                // one. After 3 calls it holds 4 points in a straight rhumb-line trail.
                ColecaoDeInformacaoShapePontoMutable[3].Pontos.Add(
                    new ShapePonto(b4p1.RhumbDestinationPoint(new Metre(1), new Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(15)),0,0,0,0,0));
                
            }

            // No work is awaited, so an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
