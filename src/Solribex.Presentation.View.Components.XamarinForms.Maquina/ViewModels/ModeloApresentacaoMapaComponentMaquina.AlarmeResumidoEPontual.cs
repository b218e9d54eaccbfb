/*
 * Builds fixed sample data for the map's summarized-alarm and point-telemetry layers, and supplies
 * geometry helpers for segment crossing, loop removal on closed rings and conversion between
 * geographic positions and scaled plane points. Each load method overwrites the shared two-slot
 * secaoDeTrabalho array and makes sure the device and session identities exist. It then turns
 * hard-coded UTM metre pairs in the zone of Position2D.Zero into geographic positions and hands
 * them to a generator that also yields a legend and a sensor identity. Finally it publishes one
 * collection through a notifying property. RemoveSelfInsersections calls GetLineIntersection for
 * every segment pair it tests.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Angle;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Presentation.View.Components.Maquina.ViewComponents;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.Components.Maquina.ViewModels;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina: PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Void>
    {
        /// <summary>
        /// Runs entirely synchronously and returns an already completed task so it can back a
        /// SynchronizedCommand; calling it again rebuilds the data and replaces the published
        /// collection.
        /// </summary>
        Task LoadApontamentoAlarmeResumido()
        {
            // Zone containing Position2D.Zero; every hard-coded UTM pair below is converted to a
            // geographic position within this one zone.
            var zero = UtmZone.FromPosition(Position2D.Zero);
            // Both slots are overwritten with feeding sections of width 2 at x = -1 and x = 1; the
            // array has exactly two slots, so a third index would throw.
            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao
            (
                new PositionUtm2D(new Metre(-1), new Metre(0)),
                new Metre(2),
                alimentando: true
            );

            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao
            (
                new PositionUtm2D(new Metre(1), new Metre(0)),
                new Metre(2),
                alimentando: true
            );

            // Identities are created only when missing, so repeated calls keep the same session;
            // LoadTelemetriaPontual instead replaces both on every call.
            if (identidadeDispositivoAplicando == null)
            {
                identidadeDispositivoAplicando =
                    new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
            }

            // The session gets the current coarse time when first created and keeps that stamp on
            // later calls.
            if (identidadeSessao == null)
            {
                identidadeSessao =
                    new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
            }

            // Twelve fixed sample points given as UTM metre pairs and converted to geographic
            // coordinates, the form the generator receives.
            Position2D[] positions = new Position2D[12];
            positions[0] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(0), new Metre(2)), zero);
            positions[1] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(5), new Metre(7)), zero);
            positions[2] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-18), new Metre(5)), zero);
            positions[3] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(11), new Metre(2)), zero);
            positions[4] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(13), new Metre(2.5)), zero);
            positions[5] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(8), new Metre(-7)), zero);
            positions[6] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-14), new Metre(2)), zero);
            positions[7] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-11), new Metre(-2)), zero);
            positions[8] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(1), new Metre(2.5)), zero);
            positions[9] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-15), new Metre(7)), zero);
            positions[10] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(14), new Metre(-2)), zero);
            positions[11] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(-2.5)), zero);

            // The generator returns the records and, through out parameters, the legend and sensor
            // identity that the collection below needs.
            var telemetrias = GetApontamentoAlarmeResumido(positions, out var legenda, out var identidadeSensor);

            // Only one collection is built, so each load shows a single sensor's records.
            var todasAsColecoes = new ColecaoApontamentoAlarmeResumido[]
            {
                new ColecaoApontamentoAlarmeResumido
                (
                    identidadeSessao: identidadeDispositivoAplicando,
                    legenda: legenda,
                    identidadeDoSensor: identidadeSensor,
                    telemetrias: telemetrias
                )
            };

            // A new ObservableCollection always differs by reference from the current one, so the
            // setter raises PropertyChanged and bound views reload the whole layer.
            ColecaoDeColecaoApontamentoAlarmeResumido = 
                    new System.Collections.ObjectModel.ObservableCollection<ColecaoApontamentoAlarmeResumido>(todasAsColecoes);

            return Task.CompletedTask;
        }


        /// <summary>
        /// Tests whether segment p0-p1 meets segment p2-p3 in parametric form: t runs along the
        /// first segment and s along the second, each within 0 to 1 inside its segment.
        /// </summary>
        Point2D? GetLineIntersection(Point2D p0, Point2D p1, Point2D p2, Point2D p3)
        {
            double s1_x = p1.X - p0.X;
            double s1_y = p1.Y - p0.Y;
            double s2_x = p3.X - p2.X;
            double s2_y = p3.Y - p2.Y;

            // Both parameters share one denominator, the cross product of the two direction
            // vectors. Parallel or collinear segments make it zero, so the division yields
            // infinity or NaN, the range test fails and null is returned. Example: p0=(0,0),
            // p1=(2,2), p2=(0,2), p3=(2,0) give a denominator of -8 and s = t = -4 / -8 = 0.5.
            double s = (-s1_y * (p0.X - p2.X) + s1_x * (p0.Y - p2.Y)) / (-s2_x * s1_y + s1_x * s2_y);
            double t = (s2_x * (p0.Y - p2.Y) - s2_y * (p0.X - p2.X)) / (-s2_x * s1_y + s1_x * s2_y);

            // The bounds are inclusive, so segments that only touch at an endpoint count as
            // crossing.
            if (s >= 0 && s <= 1 && t >= 0 && t <= 1)
            {
                //impacto entre os dois segmentos
                // Collision detected
                double i_x = p0.X + (t * s1_x);
                // The point is taken on the first segment at t; with the example above it is (0 +
                // 0.5*2, 0 + 0.5*2) = (1, 1).
                double i_y = p0.Y + (t * s1_y);
                return new Point2D(i_x, i_y);
            }

            return null; // No collision
        }

        /// <summary>
        /// Walks a closed ring segment by segment and toggles a keep flag each time a segment
        /// crosses some non-adjacent segment. Only the start points of segments judged while the
        /// flag is on are kept, which drops the stretch between paired crossings. Example: for the
        /// bowtie A(0,0), B(2,2), C(2,0), D(0,2), A, segment AB crosses CD and turns the flag off,
        /// dropping A and B; CD turns it back on, so C and D stay and the result is C, D, A.
        /// </summary>
        ImmutableArray<Point2D> RemoveSelfInsersections(ImmutableArray<Point2D> points)
        {
            //O array de points aqui eh um array fechado, ou seja, o primeiro ponto eh igual ao ultimo
            //Isso significa que aqui so vale a pena testar de 3, pois eh onde eh possivel obter quatro conjuntos de linhas
            //Se menos do que 3, retorna de cara.
            if (points.Length < 3)
                return points;

            var result = new List<Point2D>();

            bool beginArea = true;

            // Each x is the segment from points[x] to points[x+1]; the final point never starts a
            // segment because the ring repeats the first point there.
            for (int x = 0; x < points.Length - 1; x++)
            {
                var p0 = points[x];
                var p1 = points[x + 1];

                // Every other segment is compared, so each crossing is found from both of its
                // segments, which is what turns the flag off and then back on.
                for(int y = 0; y < points.Length - 1; y++)
                {
                    //Não deve comparar os mesmos pontos anterior ou proximo (o primeiro e o ultimo segmento tambem sao vizinhos)
                    if (x == y || x + 1 == y || x - 1 == y || (x == 0 && y == points.Length - 2) || (y == 0 && x == points.Length - 2))
                        continue;

                    var p2 = points[y];
                    var p3 = points[y + 1];

                    // Only the first crossing found for this segment counts: because of the break,
                    // a segment that crosses two others still flips the flag once.
                    if(GetLineIntersection(p0, p1, p2, p3) != null)
                    {
                        beginArea = !beginArea;
                        break;
                    }
                }

                // The check comes after the inner loop, so a crossing segment's own start point is
                // judged with the flag already flipped.
                if(beginArea)
                {
                    result.Add(p0);
                }
            }
            //Adiciona o último ponto novamente para fechar o array.
            result.Add(points.Last());
            return result.ToImmutableArray();
        }

        /// <summary>
        /// Maps each geographic position to a plane point relative to the reference datum, scaled
        /// by 20.
        /// </summary>
        ImmutableArray<Point2D> Position2DToPoint2D(ImmutableArray<Position2D> positions, UtmZoneRelative referencePoint) =>
            positions.Select(x =>
            {
                var utm = UtmConversions.ToUtm(x, referencePoint.Zone);

                var res = utm.WithOriginAt(referencePoint.Datum.ToPoint()).Yx;

                // X is -E times 20 when E is positive and 0 otherwise, and Y is N times 20: E =
                // 1.5, N = 2 gives (-30, 40), while E = -1, N = 2 gives (0, 40). The cast relies
                // on a tuple conversion defined by Point2D.
                return (Point2D)(-res.E < 0 ? -res.E * 20 : 0, res.N * 20);
            }).ToImmutableArray();

        /// <summary>
        /// Reads each point's X and Y directly as metres with no factor of 20, moves them to the
        /// reference datum origin and converts back to geographic coordinates in the reference
        /// zone.
        /// </summary>
        ImmutableArray<Position2D> Point2DToPosition2D(ImmutableArray<Point2D> points, UtmZoneRelative referencePoint) =>
            points.Select(x =>
            {
                var pUtm2D = new PositionUtm2D(new Metre(x.X), new Metre(x.Y));
                var pUtmValue = pUtm2D.WithOriginAt(referencePoint.Datum.ToPoint()).Yx;

                var utmEastNorth = new PositionUtm2D(new Metre(pUtmValue.E), new Metre(pUtmValue.N));
                var gcs = utmEastNorth.ToGcs(referencePoint.Zone);

                return gcs;
            }).ToImmutableArray();


        /// <summary>
        /// Same flow as LoadApontamentoAlarmeResumido, but for point telemetry and with fresh
        /// identities on each call.
        /// </summary>
        Task LoadTelemetriaPontual()
        {
            var zero = UtmZone.FromPosition(Position2D.Zero);//Aqui temos o ponto zero
            secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao
            (
                new PositionUtm2D(new Metre(-1), new Metre(0)),
                new Metre(2),
                alimentando: true
            );

            secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao
            (
                new PositionUtm2D(new Metre(1), new Metre(0)),
                new Metre(2),
                alimentando: true
            );

            // Recreated unconditionally, so every call starts a new session with a new time stamp
            // and discards identities built by earlier loads.
            identidadeDispositivoAplicando =
                new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);

            identidadeSessao =
                new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);

            // Twenty points tracing a loop; the last three repeat the first three, so the path
            // runs past its start again.
            Position2D[] positions = new Position2D[20];
            positions[0] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), zero);
            positions[1] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(4), new Metre(2.5)), zero);
            positions[2] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(2.5)), zero);
            positions[3] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(2), new Metre(2)), zero);
            positions[4] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(1), new Metre(1)), zero);
            positions[5] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(0), new Metre(0.5)), zero);
            positions[6] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-4), new Metre(0.5)), zero);
            positions[7] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8), new Metre(2)), zero);
            positions[8] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8), new Metre(5)), zero);
            positions[9] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(-4), new Metre(8)), zero);
            positions[10] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(9)), zero);
            positions[11] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(9)), zero);
            positions[12] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(10), new Metre(7)), zero);
            positions[13] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(12), new Metre(5)), zero);
            positions[14] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(12), new Metre(3)), zero);
            positions[15] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(10), new Metre(1)), zero);
            positions[16] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(8.5), new Metre(1)), zero);
            positions[17] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(6), new Metre(2)), zero);
            positions[18] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(4), new Metre(2.5)), zero);
            positions[19] = UtmConversions.ToGcs(new PositionUtm2D(new Metre(3), new Metre(2.5)), zero);

            // Same generator contract as above: records are returned, and the legend and sensor
            // identity come back through out parameters.
            var telemetrias = GetTelemetriasPontual(positions, out var legenda, out var identidadeSensor);

            var todasAsColecoes = new ColecaoTelemetriaPontual[]
            {
                new ColecaoTelemetriaPontual
                (
                    identidadeSessao: identidadeDispositivoAplicando,
                    legenda: legenda,
                    identidadeDoSensor: identidadeSensor,
                    telemetrias: telemetrias
                )
            };

            // Replacing the collection notifies the view once for the whole layer.
            ColecaoDeColecaoTelemetriaPontual = 
                    new System.Collections.ObjectModel.ObservableCollection<ColecaoTelemetriaPontual>(todasAsColecoes);

            return Task.CompletedTask;
        }
    }
}
