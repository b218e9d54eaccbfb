/*
 * Adds two bindable mode flags, run hooks that do nothing, and two private routines that build
 * geographic shapes from fixed coordinates and publish them to the component's shape collections
 * for the map to draw. Test buffers a short polyline and shows the line together with its buffer
 * polygon. Test2 builds a closed polygon, finds its boundary edge nearest a current position,
 * draws a segment through that position with copies shifted to either side, and shows the lines,
 * the position and the polygon. Each routine replaces the line and polygon collections it sets, so
 * only the last call's shapes remain.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Solribex.Void>
    {
        public bool PerspectiveMode
        {
            get => perspectiveMode;
            // The early return makes OnPropertyChanged fire only on a real change, so re-assigning
            // the same value causes no binding update.
            set
            {
                if (perspectiveMode == value) return;
                perspectiveMode = value;
                OnPropertyChanged();
            }
        }
        public bool NavigationMode
        {
            get => navigationMode;
            // Same pattern as PerspectiveMode: no notification when the value does not change.
            set
            {
                if (navigationMode == value) return;
                navigationMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The input tuple is ignored and the task is already complete, so a run starts without any
        /// setup here.
        /// </summary>
        protected override Task OnRunStarting((SinglePrecisionScreenFactory, ImageFactory) input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is torn down; the task completes at once.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        Task Test()
        {
            Position2D[] ptos = new[]
            {
                new Position2D(new ArcDegree(-31.6936747666667), new ArcDegree(-58.4499343666667)),
                new Position2D(new ArcDegree(-31.6934495666667), new ArcDegree(-58.4499315166667)),
                new Position2D(new ArcDegree(-31.6934073166667), new ArcDegree(-58.4499039833333)),
                new Position2D(new ArcDegree(-31.6933833333333), new ArcDegree(-58.4498547)),
                new Position2D(new ArcDegree(-31.6933806), new ArcDegree(-58.44954175))
            };

            // The polyline joins the five points in array order, as an open line.
            GeoPolyLine2D poli = new (ptos);
            // Buffering by 5 metres gives a polygon around the line, drawn later as the green
            // shape beneath the red line.
            GeoPolygon2D pol = poli.Buffer(new Metre(5d));

            // Assigning a new collection instead of adding to the existing one discards any lines
            // shown before.
            ColecaoDeInformacaoShapeLinhaMutable = new ObservableCollection<InformacaoShapeLinha>(new[] {
                new InformacaoShapeLinha(new[] { new ShapeLinha((poli)) }, legenda: new LegendaFixa(Colors.Red))
            });
            ColecaoDeInformacaoShapePoligonoMutable = new ObservableCollection<InformacaoShapePoligono>(new[] {
                new InformacaoShapePoligono(new[] { new ShapePoligono((pol)) }, legenda: new LegendaFixa(Colors.Green, new Paint(0,Colors.Black)))
            });

            return Task.CompletedTask;
        }

        Task Test2()
        {
            var p = new Position2D(new ArcDegree(-31.6964453624869), new ArcDegree(-58.449938766469));
            var posAtual = new Position2D(new ArcDegree(-31.6964325624869), new ArcDegree(-58.4499008331361));

            // The first and last entries are the same point, so the list forms a closed ring for
            // the polygon.
            Position2D[] ptosMina = new Position2D[]
            {
                new Position2D(new ArcDegree(-31.6970470703732), new ArcDegree(-58.4498335757232)),
                new Position2D(new ArcDegree(-31.6970259369057), new ArcDegree(-58.4500328591954)),
                new Position2D(new ArcDegree(-31.6967897650035), new ArcDegree(-58.4500915007583)),
                new Position2D(new ArcDegree(-31.6967043932892), new ArcDegree(-58.4498614908124)),
                new Position2D(new ArcDegree(-31.6966977446495), new ArcDegree(-58.4435954346837)),
                new Position2D(new ArcDegree(-31.6966961786001), new ArcDegree(-58.4435983301225)),
                new Position2D(new ArcDegree(-31.6966791965703), new ArcDegree(-58.4500212092146)),
                new Position2D(new ArcDegree(-31.6965669798866), new ArcDegree(-58.4500544924791)),
                new Position2D(new ArcDegree(-31.6963960128819), new ArcDegree(-58.4498984073259)),
                new Position2D(new ArcDegree(-31.6965082295316), new ArcDegree(-58.4498651239243)),
                new Position2D(new ArcDegree(-31.6965249475418), new ArcDegree(-58.4435399697233)),
                new Position2D(new ArcDegree(-31.6966421671777), new ArcDegree(-58.4433232441082)),
                new Position2D(new ArcDegree(-31.6968689691635), new ArcDegree(-58.4434493294508)),
                new Position2D(new ArcDegree(-31.6968757328626), new ArcDegree(-58.4498197421487)),
                new Position2D(new ArcDegree(-31.6968758172858), new ArcDegree(-58.4498199696028)),
                new Position2D(new ArcDegree(-31.6968969504129), new ArcDegree(-58.4496206863883)),
                new Position2D(new ArcDegree(-31.6970470703732), new ArcDegree(-58.4498335757232))
            };
            
              GeoPolygon2D polMina = new (ptosMina);

              // Every boundary edge is measured against posAtual and MinBy keeps the closest; if
              // two edges are equally close, the first one found is kept.
              var dt = polMina.GeoPolyLine2D.GetLinesEdge().MinBy(t=>t.GetLinePoints().Distance(posAtual));
              var tolerance = new Metre(0.5);
              // This segment runs from p to posAtual, giving the direction that the shifted copies
              // below follow.
              var edge = new GeoEdge2D(p, posAtual);
              
              // Shifts the segment by 9.5 m on the first axis and 0.5 m on the second; the next
              // line shifts by -9.5 m and the same 0.5 m, so the two copies lie 19 m apart.
              var edge4 = edge.Translate(new PositionUtm2D(new Metre(9.5), tolerance));
              var edge5 = edge.Translate(new PositionUtm2D(-new Metre(9.5), tolerance));
              // Links the end points of the two shifted copies, giving a 19 m crossing segment at
              // the posAtual end.
              var edge3 = new GeoEdge2D(edge4.EndPoint, edge5.EndPoint);
              
              if (dt.DistanceToCross(p).Metre.Value > tolerance.Value)
                  if(!polMina.IsAt(edge3.StartPoint) && !polMina.IsAt(edge3.EndPoint))
                  {
                  }

              // Unlike the line and polygon collections, the point is added to the existing
              // collection, so points from earlier calls stay visible.
              ColecaoDeInformacaoShapePonto.Add(new InformacaoShapePonto(new[] { new ShapePonto((posAtual)) }, legenda: new LegendaFixa(Colors.Red,new Paint(1,Colors.Red))));


              // Three legend groups: the segment and its two shifted copies in red, the nearest
              // polygon edge in blue, and the crossing segment in chocolate.
              ColecaoDeInformacaoShapeLinhaMutable = new ObservableCollection<InformacaoShapeLinha>(new[] {
                  new InformacaoShapeLinha(new[] {
                      new ShapeLinha((edge.ToPolyline())),
                      new ShapeLinha((edge4.ToPolyline())),
                      new ShapeLinha((edge5.ToPolyline()))
                  }, legenda: new LegendaFixa(Colors.Red)),
                  new InformacaoShapeLinha(new[] { new ShapeLinha((dt.ToPolyline())) }, legenda: new LegendaFixa(Colors.Blue)),
                  new InformacaoShapeLinha(new[] { new ShapeLinha((edge3.ToPolyline())) }, legenda: new LegendaFixa(Colors.Chocolate)),
              });

              // Replaces the polygon collection with just the closed ring, filled with a custom
              // color and a black outline paint.
              ColecaoDeInformacaoShapePoligonoMutable = new ObservableCollection<InformacaoShapePoligono>(new[] {
                  new InformacaoShapePoligono(new[] { new ShapePoligono((polMina)) }, legenda: new LegendaFixa(new Color(50,0,128,0), new Paint(0,Colors.Black)))
              });
                   
            return Task.CompletedTask;
        }
    }
}
